/*
 * Tests the Config panel that opens when the zoo pet is clicked at home: the pet and card lists,
 * equipping by drag, evolving, filtering and paging. Most tests build their account through
 * Prepared, drive the panel with a PlayerRun script, and then check both the show output and the
 * account saved by the server through QuestTests.Avatar. Later Run calls on the same PlayerRun
 * reuse the account that Prepared made and edited.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Game.Tests.QuestTests;

namespace Game.Tests
{
    public class ConfigTests
    {
        // At home, the zoo pet clicked opens the Config panel on it.
        const string Open = "wait 3\nclick 101(Clone)\nwait 1\n";
        /// <summary>
        /// Card 2 under serial 90, used by two of the tests.
        /// </summary>
        const string Card2 = "{\"serial\":90,\"skillID\":2}";

        // A new avatar made by the game (pet 101 in the battle team with cards 1 and 11), then given in the server's account file what the test needs.
        internal static PlayerRun Prepared(System.Action<JsonNode> change)
        {
            var run = new PlayerRun();
            // This first short run makes the game create the avatar, which has to exist before the
            // change can be applied to it.
            run.Run("wait 3\nquit\n");
            Avatar(run, change);
            return run;
        }

        /// <summary>
        /// Parses item as JSON and appends it to the array under list.
        /// </summary>
        static void Add(JsonNode avatar, string list, string item) => avatar[list].AsArray().Add(JsonNode.Parse(item));

        /// <summary>
        /// The ids are read as ulong so they can be compared with values such as 90UL.
        /// </summary>
        static ulong[] Serials(JsonNode list) => list.AsArray().Select(n => (ulong)n).ToArray();

        [Fact]
        public void APetDraggedIntoAnEmptySlotJoinsTheBattleTeamAndTheZoo()
        {
            var run = Prepared(a => Add(a, "pets", "{\"serial\":90,\"petID\":111,\"initID\":111}"));
            // #n counts from zero, so #1 is the second pet in the list; it is dropped on slot
            // pet1.
            string output = run.Run(Open + "drag ConfigPet/pets/#1 ConfigMain/pet1\nwait 1\nshow\nquit\n");
            Assert.Contains("pet1 : EquipPet text=\"\" icon=ui://yl6qm5s5a111 [select=on]", output);
            Assert.Contains("111(Clone) : Animator, CharacterController, Entity, ZooPetLogic", output);
            // The team now has two pets: pet 101 and the newly added serial 90.
            Assert.Equal(2, Serials(Avatar(run)["battlePets"]).Length);
            Assert.Contains(90UL, Serials(Avatar(run)["battlePets"]));
        }

        [Fact]
        public void AnEvolveWithoutEnoughExpIsRefusedWithTooltip203()
        {
            var run = new PlayerRun();
            string output = run.Run(Open + "click ConfigMain/LevelUp\nwait 0.5\nshow\nquit\n");
            Assert.Contains("n0 : GComponent [state=lacksExp]", output);
            Assert.Contains("经验不足，无法进化", output);
            // The pet is still at level 1 after the refusal.
            Assert.Equal(1, (int)Avatar(run)["pets"][0]["level"]);
        }

        [Fact]
        public void AnEvolveWithExpAndTheEvolutionCardEvolvesThePetInThePanelAndTheZoo()
        {
            var run = Prepared(a =>
            {
                // An exp of 100 and card 81 together are what the evolve needs here.
                a["pets"][0]["exp"] = 100;
                Add(a, "skills", "{\"serial\":90,\"skillID\":81}");
            });
            string output = run.Run(Open + "click ConfigMain/LevelUp\nwait 1\nshow\nquit\n");
            Assert.Contains("pet0 : EquipPet text=\"\" icon=ui://yl6qm5s5a102", output);
            Assert.Contains("card6 : EquipCard [hasCard=empty] [block=open]", output);
            Assert.Contains("102(Clone) : Animator, CharacterController, Entity, ZooPetLogic", output);
            // Card 81 no longer appears anywhere in the output.
            Assert.DoesNotContain("card81", output);
            JsonNode pet = Avatar(run)["pets"][0];
            // The evolved pet is level 2, has petID 102 and has its exp reset to 0.
            Assert.Equal((2, 102, 0), ((int)pet["level"], (int)pet["petID"], (int)pet["exp"]));
        }

        [Fact]
        public void ACardPreviewedLosesItsNewMarkAndDraggedIntoAnEmptySlotJoinsThePetsSkills()
        {
            // Card 62 (Light, intensity 4) is stronger than pet 101's Light 1 allows, so the list leaves it out.
            var run = Prepared(a =>
            {
                Add(a, "skills", Card2);
                Add(a, "skills", "{\"serial\":91,\"skillID\":62}");
            });
            // Hovering card #2 and holding it down for 0.6 s previews it before it is dragged into
            // slot card2.
            string output = run.Run(Open + "click ConfigMain/n27\nenter ConfigCard/cards/#2\ndown ConfigCard/cards/#2\nwait 0.6\nup ConfigCard/cards/#2\n"
                + "drag ConfigCard/cards/#2 ConfigMain/card2\nwait 1\nshow\nquit\n");
            Assert.Contains("card2 : EquipCard [hasCard=card] [block=open] [highLight=off]\n    skillIcon : GLoader url=ui://yl6qm5s5card2\n", output);
            Assert.Contains("CardItem : CardItem [isNew=normal]\n      skillIcon : GLoader url=ui://yl6qm5s5card2\n", output);
            Assert.Contains("      skillName : GComponent\n        text : GTextField text=\"冲撞\"\n      description : GComponent\n        text : GTextField text=\"造成90点物理伤害\"\n", output);
            Assert.DoesNotContain("card62", output);
            JsonNode avatar = Avatar(run);
            Assert.Contains(90UL, Serials(avatar["pets"][0]["skills"]));
            // The preview clears the mark, so the saved isNew for serial 90 is 0.
            Assert.Equal(0, (int)avatar["skills"].AsArray().First(s => (int)s["serial"] == 90)["isNew"]);
        }

        [Fact]
        public void ACardDroppedOnALockedSlotStaysOutAndTheSlotShowsTooltip205()
        {
            var run = Prepared(a => Add(a, "skills", Card2));
            // Slot card6 is still locked for this pet, so the drop is refused, and clicking the
            // slot shows the tooltip.
            string output = run.Run(Open + "drag ConfigCard/cards/#2 ConfigMain/card6\nwait 1\nclick ConfigMain/card6\nwait 0.2\nshow\nquit\n");
            Assert.Contains("card6 : EquipCard [hasCard=empty] [block=locked]", output);
            Assert.Contains("宠物升级后解锁此卡槽", output);
            // Serial 90 must not have joined the pet's skills.
            Assert.DoesNotContain(90UL, Serials(Avatar(run)["pets"][0]["skills"]));
        }

        [Fact]
        public void TheWaterButtonsLeaveOnlyWaterPetsAndCardsInTheLists()
        {
            // Pet 111 and card 21 are Water; pet 101 is Fire, card 1 Physics and card 11 Fire.
            var run = Prepared(a =>
            {
                Add(a, "pets", "{\"serial\":90,\"petID\":111,\"initID\":111}");
                Add(a, "skills", "{\"serial\":91,\"skillID\":21}");
            });
            string output = run.Run(Open + "click ConfigPet/Water\nclick ConfigCard/Water\nwait 0.5\nshow\nquit\n");
            // Only the text after the ConfigPet panel is searched; there, pet icons end in o plus
            // the pet id and card icons in card plus the card id, so only o111 and card21 may
            // remain.
            var shown = Regex.Matches(output.Substring(output.IndexOf("ConfigPet : panel")), @"yl6qm5s5(o1\d\d|card\d+)\n").Select(m => m.Groups[1].Value);
            Assert.Equal(new[] { "o111", "card21" }, shown);
        }

        [Fact]
        public void AZooPetGoesBackToIdleAfterAHoverSoASecondHoverPlaysAgain()
        {
            string[] shows = new PlayerRun().Run("wait 3\nenter 101(Clone)\nwait 0.5\nexit 101(Clone)\nwait 2\nshow\nenter 101(Clone)\nwait 0.5\nshow\nquit\n").Split("procedure:");
            // After the exit and a two-second wait the animator is back at idle, so a second hover
            // plays stand3 or fondle again.
            Assert.Contains("ZooPetLogic [animator=idle]", shows[1]);
            Assert.Matches(@"ZooPetLogic \[animator=(stand3|fondle)\]", shows[2]);
        }

        [Fact]
        public void ASwipeOnThePadMovesThePetListToItsSecondPage()
        {
            // Four pets: two pages of three.
            var run = Prepared(a =>
            {
                // Serials are the pet id minus 20, so pets 111, 112 and 121 get serials 91, 92 and
                // 101.
                foreach (int pet in new[] { 111, 112, 121 }) Add(a, "pets", "{\"serial\":" + (pet - 20) + ",\"petID\":" + pet + ",\"initID\":" + pet + "}");
            });
            // The swipe happens between down and up on the list; shows[1] is taken before it and
            // shows[2] after it.
            string[] shows = run.Run(Open + "show\ndown ConfigPet/pets\nswipe -0.5 0\nup ConfigPet/pets\nwait 0.5\nshow\nquit\n").Split("procedure:");
            // Two page dots, one per page, each with pointer on or off.
            const string Dots = "  index : GList\n    PageDot : GComponent [pointer={0}]\n    PageDot : GComponent [pointer={1}]\n";
            Assert.Contains(string.Format(Dots, "on", "off"), shows[1]);
            Assert.Contains(string.Format(Dots, "off", "on"), shows[2]);
        }
    }
}
