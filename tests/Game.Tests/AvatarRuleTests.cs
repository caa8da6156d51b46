using System.Collections.Generic;
using GameFramework.Localization;
using UnityGameFramework.Runtime;
using Xunit;

namespace Game.Tests
{
    [Collection("in process")]
    public class AvatarRuleTests
    {
        [Fact]
        public void RefusedChestAndBattlePetRequestsFireTheirFailureEvents()
        {
            var listener = new Listener("OnReceiveChestFail", "OnSetBattlePetsFail", "OnBattlePetsChange", "onGetScoreRewards");
            var avatar = new Avatar();
            avatar.onReqMatchChests(1, null);
            avatar.onSetBattlePet(1, 0, 0);
            InProcess.Frames(1);
            Assert.Equal(new[] { "OnReceiveChestFail", "OnSetBattlePetsFail" }, listener.Heard);

            listener.Heard.Clear();
            avatar.onSetBattlePet(0, 0, 7);
            InProcess.Frames(1);
            Assert.Equal(new[] { "OnBattlePetsChange" }, listener.Heard);
            Assert.Equal(7UL, listener.Last);

            listener.Heard.Clear();
            var award = new Dictionary<string, object> { { "itemID", 990001 }, { "itemCount", 30 } };
            avatar.onReqMatchChests(0, new Dictionary<string, object> { { "values", new List<object> { award } } });
            InProcess.Frames(1);
            Assert.Equal(new[] { "onGetScoreRewards" }, listener.Heard);
            Assert.Equal(30, ((Dictionary<int, int>)listener.Last)[990001]);
            KBEngine.Event.deregisterOut(listener);
        }

        [Fact]
        public void CardValuesComeFromTheTablesInTheCurrentLanguage()
        {
            var card = new TSkillInfos(new Dictionary<string, object> { { "serial", 1UL }, { "skillID", 11 }, { "skillLevel", 2 }, { "skillExp", 0 }, { "isNew", 1 } });
            var localization = GameEntry.GetComponent<LocalizationComponent>();
            localization.Language = Language.ChineseSimplified;
            Assert.Equal("火球术", card.GetName());
            localization.Language = Language.English;
            Assert.Equal("Fireball", card.GetName());
            Assert.Equal("Fire", card.GetProp());
            Assert.Equal(1, card.GetProperty());
            Assert.Equal(1, card.GetFare());
            Assert.Equal(3, card.GetSkillExpMax());
        }
    }
}
