
/// <summary>
/// Two enums of result codes; ResultType numbers Fail 0 and Success 1.
/// </summary>
public enum DialogUIResult
{
    Confirm = 0,
    Cancel = 1,
    Close = 2
}

public enum ResultType
{
    Success = 1,
    Fail = 0,
    Confirm = 2,
    Cancel = 3
}
