/// <summary>
/// Parameterless, one-argument and two-argument void delegate types for callbacks.
/// </summary>
public delegate void Callback();

public delegate void Callback<T>(T arg1);

public delegate void Callback<T, U>(T arg1, U arg2);
