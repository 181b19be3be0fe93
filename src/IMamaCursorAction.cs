/// <summary>
/// An action driven by a MamaCursorMover that can be checked, performed, updated each frame and
/// stopped, and that exposes an ActionDone event.
/// </summary>
public interface IMamaCursorAction{

	/**
	 * Eventos de la acción
	 */
	event ActionDoneHandler ActionDone;
	
	MamaCursorMover CursorMover{
		get;
		set;
	}

	bool CanBePerformed();

	void Perform();

	void Stop();

	void OnUpdate(float tpf);
}
