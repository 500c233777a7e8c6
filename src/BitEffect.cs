using UnityEngine;

/// <summary>
/// A bit: moves as a coin does, told apart from it by name ("BitEffect") when the player picks it up.
/// </summary>
public class BitEffect : CoinEffect
{
    public void SpreadAndConsume(float size = 1)
    {
        SpraedAndConsume(size);
    }
}
