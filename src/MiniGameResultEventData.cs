/*
 * Carries a finished mini game's result to OnComplete listeners.
 */
using UnityEngine;

public class MiniGameResultEventData : EventData
{    
    public ResultType res;
}
