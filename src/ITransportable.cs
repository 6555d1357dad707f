using UnityEngine;

/// <summary>
/// Something that can be carried in a transporter slot and handed over to a need area.
/// </summary>
public interface ITransportable
{
    bool GetTrueTransport();

    void Drop();

    void StartTransport(Transform targetFollow);

    void EndTransport(Transform targetFollow);

    object GetTypeNeed();
}
