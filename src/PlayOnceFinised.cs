/// <summary>
/// Callback signature taking any number of object arguments through params.
/// </summary>
public delegate void PlayOnceFinised(params System.Object[] args);
