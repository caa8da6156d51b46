/*
 * Exercises avatar server callbacks, card table lookups and the card resource component directly,
 * without running a whole game script. Each test calls the code, advances frames with
 * InProcess.Frames so fired events and queued work get a turn, then checks what a Listener heard,
 * what a card returns or what material a card face's renderer ended up with. Tests that change
 * shared state (registered listeners, the language, the resource mode) undo it before they finish.
 */
using System.Collections.Generic;
using System.IO;
using GameFramework.Localization;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, not in parallel, which matters here
    /// because they share the global GameEntry components, the language and the resource mode.
    /// </summary>
    [Collection("in process")]
    public class AvatarRuleTests
    {
        [Fact]
        public void RefusedChestAndBattlePetRequestsFireTheirFailureEvents()
        {
            // Heard records, in order, the named events that fired, and Last holds the payload of
            // the latest one.
            var listener = new Listener("OnReceiveChestFail", "OnSetBattlePetsFail", "OnBattlePetsChange", "onGetScoreRewards");
            var avatar = new Avatar();
            // A nonzero first argument is the refused case: each call must fire only its failure
            // event, and never the change or reward event.
            avatar.onReqMatchChests(1, null);
            avatar.onSetBattlePet(1, 0, 0);
            // The events are checked only after a frame has run.
            InProcess.Frames(1);
            Assert.Equal(new[] { "OnReceiveChestFail", "OnSetBattlePetsFail" }, listener.Heard);

            listener.Heard.Clear();
            // With code 0 the third argument comes back as the event payload, so passing 7 gives
            // 7UL.
            avatar.onSetBattlePet(0, 0, 7);
            InProcess.Frames(1);
            Assert.Equal(new[] { "OnBattlePetsChange" }, listener.Heard);
            Assert.Equal(7UL, listener.Last);

            listener.Heard.Clear();
            // Rewards arrive as a list of itemID/itemCount maps under "values", and the event
            // carries them as a map from item id to count, so this award gives 990001 → 30.
            var award = new Dictionary<string, object> { { "itemID", 990001 }, { "itemCount", 30 } };
            avatar.onReqMatchChests(0, new Dictionary<string, object> { { "values", new List<object> { award } } });
            InProcess.Frames(1);
            Assert.Equal(new[] { "onGetScoreRewards" }, listener.Heard);
            Assert.Equal(30, ((Dictionary<int, int>)listener.Last)[990001]);
            // Deregistering stops this listener from hearing events fired by later tests in the
            // same process.
            KBEngine.Event.deregisterOut(listener);
        }

        [Fact]
        public void CardValuesComeFromTheTablesInTheCurrentLanguage()
        {
            var card = new TSkillInfos(new Dictionary<string, object> { { "serial", 1UL }, { "skillID", 11 }, { "skillLevel", 2 }, { "skillExp", 0 }, { "isNew", 1 } });
            var localization = GameEntry.GetComponent<LocalizationComponent>();
            // The same card object gives a different name after the language changes, so names are
            // looked up in the current language on every call.
            localization.Language = Language.ChineseSimplified;
            Assert.Equal("火球术", card.GetName());
            localization.Language = Language.English;
            Assert.Equal("Fireball", card.GetName());
            Assert.Equal("Fire", card.GetProp());
            Assert.Equal(1, card.GetProperty());
            Assert.Equal(1, card.GetFare());
            Assert.Equal(3, card.GetSkillExpMax());
        }

        // A card model's face: the "ui" child with its renderer.
        static Renderer Face()
        {
            var face = new GameObject("ui");
            face.transform.SetParent(new GameObject("Card").transform);
            return face.AddComponent<MeshRenderer>();
        }

        [Fact]
        public void CardFacesGoToTheirOwnShadersCacheAndAFailedDownloadReleasesTheDrawsWaitingForIt()
        {
            var framework = GameObject.Find("Game Framework");
            // The framework object already exists, and a ResourceComponent is added only when
            // GameEntry has none.
            var resource = GameEntry.GetComponent<ResourceComponent>() ?? framework.AddComponent<ResourceComponent>();
            var cards = framework.AddComponent<CardResourceComponent>();
            InProcess.Frames(1);
            // Card faces are read from the settings folder, as after an update.
            resource.ResourceMode = ResourceMode.Updatable;
            // The finally puts Package mode back even if an assert fails, so later tests do not
            // read card faces from the settings folder.
            try
            {
                // Card 2's face has no file: the draw waiting on the failed download still gets a material.
                Renderer waiting = Face();
                // Both draws of card 2 are queued before any frame runs.
                cards.DrawCard(2, Face().transform.parent.gameObject);
                cards.DrawCard(2, waiting.transform.parent.gameObject);
                InProcess.Frames(3);
                Assert.NotNull(waiting.sharedMaterial);

                // Card 1's face loads while a draw for the alpha shader runs; the next plain draw finds it cached.
                string faces = Path.Combine(Application.persistentDataPath, "model/card/card01/textures/kapai_paimian");
                Directory.CreateDirectory(faces);
                // Card 1 gets a card_1.dat in the faces folder, whereas card 2 has no such file.
                File.WriteAllText(Path.Combine(faces, "card_1.dat"), "card_1.tga\n");
                cards.DrawCard(1, Face().transform.parent.gameObject);
                cards.DrawCard(2, Face().transform.parent.gameObject, ShaderType.G_Star_Actor_Alpha);
                InProcess.Frames(2);
                Renderer cached = Face();
                cards.DrawCard(1, cached.transform.parent.gameObject);
                // No frame runs between this draw and the assert, so the material has to come from
                // the cache, and it uses the plain G-Star-Actor shader even though an alpha-shader
                // draw ran in the meantime.
                Assert.Equal("G-Star-Actor", cached.sharedMaterial?.shader.name);
            }
            finally
            {
                resource.ResourceMode = ResourceMode.Package;
            }
        }
    }
}
