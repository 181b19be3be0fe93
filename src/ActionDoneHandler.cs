/// <summary>
/// A callback with no parameters and no result, used as the type of IMamaCursorAction's ActionDone
/// event.
/// </summary>
public delegate void ActionDoneHandler();
