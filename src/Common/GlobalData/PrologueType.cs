/*
 * Prologue steps numbered from 1: three registration steps, then the group prologue.
 */
namespace Game.Common.GlobalData
{
    public enum PrologueType
    {
        RegisterStep1 = 1,
        RegisterStep2 = 2,
        RegisterStep3 = 3,
        GroupPrologue = 4
    }
}
