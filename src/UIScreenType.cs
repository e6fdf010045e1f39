/// <summary>
/// None comes first: it is PreviousScreenType until the player has come from another screen.
/// </summary>
public enum UIScreenType { None, Menu, Game, Result, Victory, Skin, Congrats }
