/*
 * Tests battles in two ways: as scripted whole-game runs and by building battle objects directly.
 * A script passed to PlayerRun.Run is a newline-separated list of commands such as wait, click,
 * key, head and show. ShopTests.Shows returns one entry per show command, in order, and the
 * asserts search those entries for object names, components and texts. The direct tests create
 * entities, effects or sound events, advance frames with InProcess.Frames, and then check entity
 * state, logged exceptions or audio sources.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using CALMENO;
using PP;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

namespace Game.Tests
{
    [Collection("in process")]
    public class BattleTests
    {
        /// <summary>
        /// Home waits out start-up on the main screen; Join then enters a 1v1 on map1 and waits
        /// until the battle is under way.
        /// </summary>
        const string Home = "wait 10\n", Join = Home + "click Match(Clone)/map/map1/1v1\nwait 12\n";

        [Fact]
        public void JoiningWithoutABattlePetShowsTheTip()
        {
            // An empty battlePets list in the account is the case under test.
            var run = ConfigTests.Prepared(a => a["battlePets"] = new JsonArray());
            // The show one second after the click catches the tip, and the show four seconds later
            // checks that the game is still in ProcedureMain.
            string[] shows = ShopTests.Shows(run.Run(Home + "click Match(Clone)/map/map1/1v1\nwait 1\nshow\nwait 4\nshow\nquit\n"));
            Assert.Contains("detail : RectTransform, Text \"出战宠物数量不足\"", shows[0]);
            // No matching screen may open without a battle pet.
            Assert.DoesNotContain("matching(Clone)", shows[0]);
            Assert.StartsWith("ProcedureMain", shows[1]);
        }

        [Fact]
        public void A1v1WonByThrowingCardsShowsTheResultAndAShakeGoesHome()
        {
            // Pet 101 given cards 2 and 12 besides its own 1 and 11: four cards in the hand.
            var run = ConfigTests.Prepared(a =>
            {
                foreach (int serial in new[] { 90, 91 })
                {
                    a["skills"].AsArray().Add(JsonNode.Parse("{\"serial\":" + serial + ",\"skillID\":" + (serial == 90 ? 2 : 12) + "}"));
                    a["pets"][0]["skills"].AsArray().Add(serial);
                }
            });
            // Each round presses Alpha5, Alpha0, Alpha1, Alpha2 and Alpha3 and then waits 0.5 s,
            // so sixty rounds wait about 30 s in all.
            string throws = string.Concat(Enumerable.Repeat("key Alpha5\nkey Alpha0\nkey Alpha1\nkey Alpha2\nkey Alpha3\nwait 0.5\n", 60));
            // After the throws, desk01 is clicked and the head moves to 0 30, 0 330 and back to 0
            // 30 (the shake); six seconds later the last show is taken.
            string[] shows = ShopTests.Shows(run.Run(Join + "show\nclick Kapai(Clone)#2\nwait 1.5\nshow\n" + throws + "show\nclick desk01\nwait 1\nhead 0 30\nwait 0.2\nhead 0 330\nwait 0.2\nhead 0 30\nwait 6\nshow\nquit\n"));
            Assert.StartsWith("ProcedureBattle", shows[0]);
            // The first card object is named Kapai(Clone) and later ones get a #n suffix, so the
            // pattern makes the suffix optional; each of the four must carry XBattleSkillCard.
            Assert.Equal(4, Regex.Matches(shows[0], @"Kapai\(Clone\)(#\d)? : .*XBattleSkillCard").Count);
            // The third hand card is card 2, whose para1 at level 1 is 90.
            Assert.Matches("Kapai\\(Clone\\)#2 : .*\n(.*\n){4}.*title : RectTransform, Text \"冲撞\"", shows[0]);
            // Clicking card #2 throws it, and 1.5 s later its damage float, an EmitComponent,
            // shows 90.
            Assert.Contains("EmitComponent\n    #0 : GLoader\n    #1 : GTextField text=\"90\"", shows[1]);
            Assert.Contains("panel win/win", shows[2]);
            // The won score of 30 appears on the result panel and again on the main screen once
            // the game is back home.
            Assert.Contains("score : GTextField text=\"30\"", shows[2]);
            Assert.StartsWith("ProcedureMain", shows[3]);
            Assert.Contains("score : RectTransform, Text \"30\"", shows[3]);
            // The damage floats leave the view once they have risen.
            Assert.DoesNotContain(": EmitComponent", shows[3]);
            // fightaward's win row: 40 exp for the battle pet, then 30 gold.
            var avatar = QuestTests.Avatar(run);
            Assert.Equal(40, (int)avatar["pets"][0]["exp"]);
            // Gold (990001) ends at 530, which is the 30 won added to the 500 the prepared avatar
            // must already have.
            Assert.Equal(530, QuestTests.Count(avatar, 990001));
        }

        [Fact]
        public void InA3v3TheNextPetGetsItsUltimate()
        {
            // Pets 111 (card 21) and 121 (card 31) join pet 101 in the battle team; pet 111's ultimate is card 77.
            var run = ConfigTests.Prepared(a =>
            {
                foreach (int serial in new[] { 90, 91 })
                {
                    a["skills"].AsArray().Add(JsonNode.Parse("{\"serial\":" + serial + ",\"skillID\":" + (serial == 90 ? 21 : 31) + "}"));
                    // Skill serials 90 and 91 go with pet serials 92 and 93 (serial + 2), so pet
                    // 111 gets card 21 and pet 121 gets card 31, and both pet serials join
                    // battlePets.
                    a["pets"].AsArray().Add(JsonNode.Parse("{\"serial\":" + (serial + 2) + ",\"petID\":" + (serial == 90 ? 111 : 121) + ",\"skills\":[" + serial + "]}"));
                    a["battlePets"].AsArray().Add(serial + 2);
                }
            });
            // Twenty-four shows taken five seconds apart cover two minutes of the 3v3, and the
            // whole output is searched, so the ultimate can appear in any of the snapshots.
            string output = run.Run(Home + "click Match(Clone)/map/map2/3v3\n" + string.Concat(Enumerable.Repeat("wait 5\nshow\n", 24)) + "quit\n");
            Assert.Contains("111(Clone) : Animator, CharacterController, Entity, EntityController", output);
            // The ultimate card's name text has to appear in the output.
            Assert.Contains("Text \"怒海狂涛\"", output);
        }

        [Fact]
        public void AnEffectRemovedInItsDelayStaysUnshownAndAnOrbitWithoutGD_RootStaysQuiet()
        {
            var errors = new List<string>();
            // Only exceptions are collected, and the callback is cleared afterwards so it does not
            // affect later tests.
            Application.RegisterLogCallback((message, stack, type) => { if (type == LogType.Exception) errors.Add(message); });
            var pet = new GameObject("pet").AddComponent<EntityController>();
            var manager = new EffectManager(pet);
            // Two of each effect; the first of each is removed before its delay ends.
            int removed = manager.AddEffect(1302), kept = manager.AddEffect(1302);
            int removedWithData = manager.AddEffect(1303, null), keptWithData = manager.AddEffect(1303, null);
            // Each call removes only the first effect of its pair, which gives the expected false,
            // true, false, true.
            manager.RemoveOneEffectById(1302);
            manager.RemoveOneEffectById(1303);
            // Effect 102911 orbits the pet's GD_Root, which this pet lacks.
            manager.AddEffect(102911, new SkillEffectInfo { self = pet, dre = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DReffect>().GetDataRow(102911) });
            InProcess.Frames(3);
            var entities = GameEntry.GetComponent<EntityComponent>();
            // The four results follow the order removed, kept, removedWithData, keptWithData.
            Assert.Equal(new[] { false, true, false, true }, new[] { removed, kept, removedWithData, keptWithData }.Select(entities.HasEntity));
            Assert.Empty(errors);
            Application.RegisterLogCallback(null);
            // Hiding every entity keeps these effects from lingering into later tests.
            entities.HideAllEntities();
        }

        [Fact]
        public void AnEnemyCardHiddenBeforeItsTrailsLoadAndASpellDestroyedBeforeItsEffectShowsLeaveNothing()
        {
            var entities = GameEntry.GetComponent<EntityComponent>();
            int card = LocalEntityId.instence.GetNextLocalEntityId();
            // The card is shown in the "Skill" group, with an EnemyEntity as its user data.
            entities.ShowEntity<EnemyCard>(card, "Assets/Model/Card/Card01/Kapai.prefab", "Skill", new GameObject("enemy").AddComponent<EnemyEntity>());
            // The card shows, and is hidden before its eight trails load.
            InProcess.Frames(1);
            // Record.Exception returns null when the call does not throw, so this checks that
            // hiding the card early does not throw.
            Assert.Null(Record.Exception(() => entities.HideEntity(card)));
            entities.HideAllEntities();

            // Destory runs before any entity with the spell's id 900 has been shown; the entity
            // shown afterwards must be gone three frames later.
            var spell = new Spell { id = 900 };
            Assert.Null(Record.Exception(() => spell.Destory()));
            entities.ShowEntity<XBattleCard>(spell.id, "Assets/Model/Card/Card01/Kapai.prefab", "Effect");
            InProcess.Frames(3);
            Assert.False(entities.HasEntity(spell.id));
        }

        [Fact]
        public void PauseShowsTheResumeTipAndSurrenderLoses()
        {
            // Escape followed by pause shows the pause message; Tip/button resumes the game;
            // Escape followed by surrender opens the confirm panel; yes loses the match.
            string[] shows = ShopTests.Shows(new PlayerRun().Run(Join + "key Escape\nclick GiveUp/pause\nshow\nclick Tip/button\nkey Escape\nclick GiveUp/surrender\nshow\nclick GiveUp/Panel/yes\nwait 3\nshow\nquit\n"));
            Assert.Contains("message : RectTransform, Text \"游戏已被暂停\"", shows[0]);
            Assert.Contains("  Panel\n    yes : Button", shows[1]);
            Assert.Contains("panel win/lose", shows[2]);
        }

        [Fact]
        public void TheDemoLoadsTheBattleScene()
        {
            // The extra pair passes GAME_ENTRANCE = ProcedureDemo to the run, and the first assert
            // checks that the game started in that procedure.
            string output = new PlayerRun().Run("wait 3\nshow\nquit\n", ("GAME_ENTRANCE", "ProcedureDemo"));
            Assert.Contains("procedure: ProcedureDemo", output);
            Assert.Contains("desk01", output);
            // Only the output before the first "procedure: " marker, which is the start-up log,
            // must be free of exceptions.
            Assert.DoesNotContain("Exception", output.Split("procedure: ")[0]);
        }

        [Fact]
        public void ALoopingEffectSoundKeepsItsLoopAndPitchWhileAOneShotPlays()
        {
            // The AudioSources are looked for on the listener's own object.
            var listener = new GameObject("listener").AddComponent<AudioListener>();
            // The loop runs at pitch 1 with an end time of 10, and the one-shot runs at pitch 2.
            var loop = new PPSoundEvent(new EventData { IsSoundLoop = true, EndTime = 10, Volume = 1, Pitch = 1 }, null);
            var shot = new PPSoundEvent(new EventData { Volume = 1, Pitch = 2 }, null);
            loop.OnInitialize();
            shot.OnInitialize();
            loop.OnUpdate(0.1f);
            shot.OnUpdate(0.1f);
            // Exactly one source may be looping, and the one-shot at pitch 2 playing alongside it
            // must leave that source's pitch at 1.
            AudioSource looping = Assert.Single(listener.GetComponents<AudioSource>(), source => source.loop);
            Assert.Equal(1, looping.pitch);
        }
    }
}
