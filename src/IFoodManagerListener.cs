/// <summary>
/// An observer told when food is created and when a particular FoodScript vanishes.
/// </summary>
public interface IFoodManagerListener{ 
	void FoodCreated();
	void FoodVanished(FoodScript food);
}
