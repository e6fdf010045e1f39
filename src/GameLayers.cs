/*
 * Defines a closed set of named physics layers. The private constructor means only the five static
 * instances exist, each pairing a layer index, exposed as Value, with the name that ToString
 * returns.
 */
using UnityEngine;



public sealed class GameLayers
{
    public static readonly GameLayers Ground = new GameLayers(8, "Map");
    public static readonly GameLayers DeadCharacter = new GameLayers(9, "DeadCharacter");
    public static readonly GameLayers Character = new GameLayers(10, "Character");
    public static readonly GameLayers Wall = new GameLayers(11, "Wall");
    public static readonly GameLayers PowerUp = new GameLayers(12, "PowerUp");

    readonly string name;
    readonly int value;

    GameLayers(int value, string name)
    {
        this.name = name;
        this.value = value;
    }

    public int Value { get { return this.value; } }

    public override string ToString()
    {
        return name;
    }
}
