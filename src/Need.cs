/*
 * Runtime requirement pairing a need type, stored as object, with an amount and a completion flag
 * that starts false.
 */
using System;

[Serializable]
public class Need
{
    public bool isComplete;
    public object needType;
    public int amount;

    public Need(object needType, int amount)
    {
        this.needType = needType;
        this.amount = amount;
        this.isComplete = false;
    }   
}
