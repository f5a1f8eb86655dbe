/*
 * Loads a small master-data JSON through LitJson into MasterDataManager and checks the MasterData
 * lookups against it. The assembly attribute below turns off parallel runs for every test class in
 * the assembly, as the tests share static state such as MasterDataManager and the
 * TutorialController instance.
 */
using Game.Api.Model.PlayerSignIn;
using Game.Common.GlobalData;
using Game.Manager;
using LitJson;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class MasterDataTests
    {
        const string Payload = "{\"m_item\":[" +
            "{\"id\":7,\"item_type\":101,\"name\":\"SP\"}," +
            "{\"id\":3,\"item_type\":101,\"name\":\"SP small\"}," +
            "{\"id\":5,\"item_type\":102,\"name\":\"medal\"}]," +
            "\"m_character\":[{\"id\":1,\"name\":\"ena\"}]}";

        [Fact]
        public void LookupsReadTheMasterDataPayload()
        {
            MasterDataManager.SetData(JsonMapper.ToObject<MasterDataInfo>(Payload));

            Assert.Equal("medal", MasterData.GetMItem(5).name);
            // Type 101 gives id 3 although 7 comes first in the payload, and the list comes back
            // as 3, 7: both lookups go by id order.
            Assert.Equal(3, MasterData.GetMItemByType(101).id);
            Assert.Equal(new[] { 3, 7 }, MasterData.GetMItemListByType(101).ConvertAll(a => a.id));
            // An unknown id gives null rather than throwing.
            Assert.Null(MasterData.GetMItem(99));
            Assert.Equal("ena", MasterData.GetMcharacter(1).name);
        }
    }
}
