/// <summary>
/// A void callback with no parameters, used as the type of IMicroAction's MicroActionDone event.
/// </summary>
public delegate void MicroActionDoneHandler();
