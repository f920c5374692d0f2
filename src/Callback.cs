//
// Delegate definitions for callbacks.
//
public delegate void Callback();
/// <summary>
/// In the CallbackReturn forms the first type parameter is the return type, and the rest are
/// argument types in order.
/// </summary>
public delegate T CallbackReturn<T>();
public delegate T CallbackReturn<T, U>(U arg1);
public delegate T CallbackReturn<T, U, V>(U arg1, V arg2);
public delegate T CallbackReturn<T, U, V, W>(U arg1, V arg2, W arg3);
/// <summary>
/// In the void Callback forms every type parameter is an argument type, in the same order.
/// </summary>
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
