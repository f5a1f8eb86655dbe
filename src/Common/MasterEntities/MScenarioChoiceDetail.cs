/*
 * Field-only row pointing at a choice row by id.
 */
namespace Game.Common.MasterEntities
{
    public class MScenarioChoiceDetail
    {
        public int id;
        public int m_scenario_choice_id;
    }
}
