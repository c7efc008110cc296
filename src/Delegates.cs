/// <summary>
/// Holds a generic delegate type for callbacks taking one argument.
/// </summary>
public class Delegates
{
    public delegate void CallBackWith1Params<T>(T arg);
}
