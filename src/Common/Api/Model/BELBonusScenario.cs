/*
 * Scenario record that links its chapter group, chapter, checkpoint, choice, next scenario, CG,
 * album detail, character and music as nested objects rather than ids, plus index, title, type and
 * ticket_num.
 */
namespace Game.Common.Api.Model
{
    public class BELBonusScenario
    {
        public int id;
        public BELChapterGroup chapterGroup;
        public BELChapter chapter;
        public int scenario_index;
        public string title;
        public string utage_file_name;
        public BELCheckPoint checkPoint;
        public BELScenarioChoice scenarioChoice;
        public BELScenario nextScenario;
        public BELCG cg;
        public int scenario_type;
        public BELAlbumScenarioDetail albumScenarioDetail;
        public BELCharacter character;
        public BELMusic music;
        public int ticket_num;
    }
}
