/*
 * Field-only row with an id and a choice type.
 */
namespace Game.Common.MasterEntities
{
    public class MScenarioChoice
    {
        public int id;
        public int choice_type;
    }
}
