/// <summary>
/// A small action that can be performed, stopped and updated each frame, and that exposes a
/// MicroActionDone event.
/// </summary>
public interface IMicroAction{

    /**
     * Eventos del microAction
     */
    event MicroActionDoneHandler MicroActionDone;

    void Perform();

    void Stop();

    void OnUpdate(float tpf);
}
