/*
 * Sound kinds BGM, SE and VOICE, numbered 0, 1 and 2 by declaration order.
 */
namespace Game.Common.Sound
{
    public enum SoundType
    {
        BGM,
        SE,
        VOICE
    }
}
