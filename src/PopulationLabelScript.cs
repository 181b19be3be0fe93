/*
 * Shows cave population against its cap as text such as 12/20, refreshing whenever either value
 * changes.
 */
using UnityEngine;

public class PopulationLabelScript : MonoBehaviour 
{
	private SpriteText text;
	
	
	private void Start () 
	{
		Managers.Player.PopulationChanged += PopulationChanged;
		// Both events share one handler because it rereads population and cap together.
		Managers.Player.PopulationCapChanged += PopulationChanged;
		
		text = GetComponent<SpriteText>();
		
		PopulationChanged();
	}
	
	
	private void PopulationChanged()
	{
		ShowPopulation( Managers.Player.CavePopulation, Managers.Player.CavePopulationCap );
	}
	
	
	private void ShowPopulation( int population, int cap )
	{
		text.Text = population + "/" + cap;
	}
}
