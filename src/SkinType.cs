/// <summary>
/// Condition skins unlock through SkinCondition, platform skins through their social page.
/// </summary>
public enum SkinType { Condition, Platform }
