/// <summary>
/// Names the social page a platform skin belongs to; SocialMediaUtils has an opener for each.
/// </summary>
public enum SkinPlatform { Facebook, Twitter, Instagram, Youtube }
