// Stand-in for the game engine's events and scene manager and for the parts of its packages that the
// scripts use: UI Button, TextMeshPro text, VideoPlayer, the Input System over a stand-in mouse, and an
// empty UnityEditor namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private List<(Object target, MethodInfo method, object[] args)> _persistent = new List<(Object, MethodInfo, object[])>();
        private protected List<Delegate> _calls = new List<Delegate>();

        /// <summary>
        /// A listener as a scene file holds it: a public method of an object, with the event's own
        /// arguments or, when given, fixed ones.
        /// </summary>
        public void AddPersistentListener(Delegate call, params object[] args) =>
            _persistent.Add(((Object)call.Target, call.Method, args.Length > 0 ? args : null));

        private protected void Call(params object[] args)
        {
            foreach (var (target, method, fixedArgs) in _persistent.ToArray().Where(p => p.target))
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, fixedArgs ?? args, null);
            }
        }

        internal UnityEventBase Clone(Func<Object, Object> map)
        {
            var clone = (UnityEventBase)MemberwiseClone();
            clone._persistent = _persistent.Select(p => (map(p.target), p.method, p.args)).ToList();
            clone._calls = new List<Delegate>();
            return clone;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveListener(UnityAction call) => _calls.Remove(call);

        public void Invoke()
        {
            Call();
            foreach (UnityAction call in _calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => _calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            Call(arg0);
            foreach (UnityAction<T0> call in _calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex, name = Engine.SceneName(Engine.sceneIndex) };

        /// <summary>
        /// The scene in the build order replaces the active one at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length;
    }

    /// <summary>
    /// Plays its clip from the start, one frame step at a time, and raises loopPointReached at its end.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public VideoClip clip;
        private double _time;

        public event EventHandler loopPointReached;

        private void Update()
        {
            if (!clip || _time >= clip.length)
            {
                return;
            }
            _time += Time.deltaTime;
            if (_time >= clip.length)
            {
                loopPointReached?.Invoke(this);
            }
        }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button, PassThrough }

    /// <summary>
    /// An action bound to one control of the stand-in mouse ("&lt;Mouse&gt;/position", "/leftButton", "/rightButton").
    /// </summary>
    public class InputAction
    {
        private readonly string _control;
        private bool _enabled;

        public InputAction(string name = null, InputActionType type = default, string binding = null)
        {
            _control = binding?.Substring(binding.IndexOf('/') + 1);
        }

        public void Enable() => _enabled = true;
        public void Disable() => _enabled = false;

        public TValue ReadValue<TValue>() where TValue : struct =>
            _enabled && _control == "position" ? (TValue)(object)Mouse.current.position : default;

        public bool WasPressedThisFrame() => _enabled && Mouse.current.pressedFrames.TryGetValue(_control, out int frame) && frame == Time.frameCount;
    }

    /// <summary>
    /// The stand-in mouse that the typed commands move and click.
    /// </summary>
    public class Mouse
    {
        public static Mouse current { get; internal set; } = new Mouse();

        public Vector2 position;
        internal readonly Dictionary<string, int> pressedFrames = new Dictionary<string, int>();

        /// <summary>
        /// Presses a button ("leftButton", "rightButton") in the coming frame.
        /// </summary>
        public void Press(string button) => pressedFrames[button] = Time.frameCount + 1;
    }
}

namespace UnityEditor
{
    internal static class Empty { }
}
