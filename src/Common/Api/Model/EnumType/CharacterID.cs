/*
 * Maps the four character names to integer ids starting at 1.
 */
namespace Game.Common.Api.Model.EnumType
{
    public enum CharacterID
    {
        Ena = 1,
        Miyamae = 2,
        Anastasia = 3,
        Musashino = 4
    }
}
