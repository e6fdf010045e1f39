/// <summary>
/// None comes first, so a PreviousScreenType other than 0 means the player came from another screen.
/// </summary>
public enum UIScreenType { None, Menu, Game, Result, Victory, Skin, Congrats }
