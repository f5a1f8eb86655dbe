/*
 * Checks the page navigation layer on its own: ViewStackController keeping prefab paths,
 * StackViewFactory building pages into the scene container's page container, ViewController.Back
 * and GameObjectFactory. The constructor points GAME_DATA_DIR at a new temp folder, clears the
 * stack, switches the tutorial flag off and builds the SceneContainer prefab that pages are placed
 * in; Dispose undoes each of these. Time moves only through Engine.Frame and Engine.Run, so fades
 * and destruction are checked at chosen moments.
 */
using System;
using System.IO;
using Game.Common;
using Game.Common.Factory;
using Game.Common.Scene;
using Game.Common.View;
using Game.Main;
using Game.Tutorial;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ViewLayerTests : IDisposable
    {
        const string PageA = "Game/Test/Prefab/PageA";
        const string PageB = "Game/Test/Prefab/PageB";

        /// <summary>
        /// xUnit builds a new instance per test, so the Guid gives each test its own folder,
        /// removed in Dispose if it was created.
        /// </summary>
        readonly string dataDir = Path.Combine(Path.GetTempPath(), "view-layer-tests-" + Guid.NewGuid().ToString("N"));
        readonly string oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
        readonly Transform pageContainer;
        /// <summary>
        /// Saved so Dispose can give the shared singleton its earlier flag back.
        /// </summary>
        readonly bool wasTutorialUser;

        public ViewLayerTests()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            ViewStackController.GetInstance().Clear();
            wasTutorialUser = TutorialController.getInstance().isTutorialUser;
            TutorialController.getInstance().isTutorialUser = false;
            // The static scene fields are set here and nulled in Dispose, so no test sees
            // another's container.
            SceneConstant.coroutine = new GameObject("coroutine");
            GameObject ui = new GameObject("UIContainer");
            SceneConstant.sceneContainer = GameObjectFactory.Create("Game/Main/MyPage/Prefab/SceneContainer", ui.transform).GetComponent<SceneContainer>();
            pageContainer = SceneConstant.sceneContainer.pageContainer;
        }

        public void Dispose()
        {
            Engine.Reset();
            ViewStackController.GetInstance().Clear();
            TutorialController.getInstance().isTutorialUser = wasTutorialUser;
            SceneConstant.coroutine = null;
            SceneConstant.sceneContainer = null;
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", oldDataDir);
            if (Directory.Exists(dataDir))
            {
                Directory.Delete(dataDir, true);
            }
        }

        [Fact]
        public void ViewStackPopsTheLastPushedPathAndSkipsEmptyOnes()
        {
            ViewStackController stack = ViewStackController.GetInstance();
            stack.Push(PageA);
            // Empty and null paths are not kept, so after two pops the stack is empty and Pop
            // returns null.
            stack.Push("");
            stack.Push(null);
            stack.Push(PageB);

            Assert.Equal(PageB, stack.Pop());
            Assert.Equal(PageA, stack.Pop());
            Assert.Null(stack.Pop());
        }

        [Fact]
        public void PushingMyPageDropsThePagesUnderIt()
        {
            ViewStackController stack = ViewStackController.GetInstance();
            stack.Push(PageA);
            stack.Push(PageB);
            // Pushing the MyPage path drops PageA and PageB, leaving MyPage as the only entry.
            stack.Push("Game/Main/MyPage/Prefab/MyPage");

            Assert.Equal("Game/Main/MyPage/Prefab/MyPage", stack.Pop());
            Assert.Null(stack.Pop());
        }

        [Fact]
        public void ForwardWithoutAnimationShowsTheNewPageAndDestroysTheOldOne()
        {
            // The false argument skips the animation; the page takes the last segment of its path
            // as its name and is sized to the canvas.
            StackView a = StackViewFactory.Create(PageA, pageContainer, false);
            StackView b = StackViewFactory.Create(PageB, pageContainer, false);

            Assert.Equal("PageB", b.name);
            Assert.Same(pageContainer, b.transform.parent);
            Assert.Equal(new Vector2(GameConstant.CANVAS_WIDTH, GameConstant.CANVAS_HEIGHT), ((RectTransform)b.transform).sizeDelta);
            Engine.Frame();
            // Unity's overloaded == reports a destroyed object as null, hence == null rather than
            // Assert.Null; one frame is enough to remove the old page.
            Assert.True(a == null);
            Assert.True(b.gameObject.activeInHierarchy);
            Assert.Equal(1, pageContainer.childCount);
            Assert.Equal(PageB, ViewStackController.GetInstance().Pop());
            Assert.Equal(PageA, ViewStackController.GetInstance().Pop());
        }

        [Fact]
        public void ForwardFadesTheOldPageOutAndBlocksTapsUntilItIsGone()
        {
            // Running 1.1 seconds first lets PageA's own entry finish before PageB starts.
            StackView a = StackViewFactory.Create(PageA, pageContainer);
            Engine.Run(1.1f);
            StackView b = StackViewFactory.Create(PageB, pageContainer);

            // During the fade the scene container holds one CanvasGroup with raycasts off, so taps
            // do not reach the pages.
            CanvasGroup[] block = SceneConstant.sceneContainer.gameObject.GetComponents<CanvasGroup>();
            Assert.Single(block);
            Assert.False(block[0].blocksRaycasts);
            // Half a second in, PageA still exists and PageB's alpha is midway; at 1.1 seconds in
            // all, PageA is gone and both CanvasGroups are removed.
            Engine.Run(0.5f);
            Assert.True(a != null);
            float alpha = b.gameObject.GetComponents<CanvasGroup>()[0].alpha;
            Assert.InRange(alpha, 0.2f, 0.8f);
            Engine.Run(0.6f);
            Assert.True(a == null);
            Assert.Empty(SceneConstant.sceneContainer.gameObject.GetComponents<CanvasGroup>());
            Assert.Empty(b.gameObject.GetComponents<CanvasGroup>());
            Assert.True(b.gameObject.activeInHierarchy);
        }

        [Fact]
        public void BackRebuildsThePreviousPageAndDestroysTheCurrentOne()
        {
            StackViewFactory.Create(PageA, pageContainer, false);
            StackView b = StackViewFactory.Create(PageB, pageContainer, false);
            Engine.Frame();

            // Back builds PageA again from its path, as the old object was destroyed; after the
            // fade the current page is gone and the stack holds PageA alone.
            StackView back = ViewController.GetInstance().Back();

            Assert.Equal("PageA", back.name);
            Assert.Same(pageContainer, back.transform.parent);
            Engine.Run(1.1f);
            Assert.True(b == null);
            Assert.True(back.gameObject.activeInHierarchy);
            Assert.Equal(1, pageContainer.childCount);
            Assert.Equal(PageA, ViewStackController.GetInstance().Pop());
            Assert.Null(ViewStackController.GetInstance().Pop());
        }

        [Fact]
        public void GameObjectFactoryBuildsThePrefabWithItsScriptAndItsParts()
        {
            GameObject ui = new GameObject("UI");

            GameObject go = GameObjectFactory.Create("Game/Main/MyPage/Prefab/SceneContainer", ui.transform);

            Assert.Equal("SceneContainer", go.name);
            Assert.Same(ui.transform, go.transform.parent);
            SceneContainer[] scripts = go.GetComponents<SceneContainer>();
            Assert.Single(scripts);
            // The prefab's script references are wired to its own children, while header is left
            // null.
            Assert.Equal("pageContainer", scripts[0].pageContainer.name);
            Assert.Same(go.transform, scripts[0].pageContainer.parent);
            Assert.Same(go.transform, scripts[0].sceneContainer.parent);
            Assert.Null(scripts[0].header);
        }

        [Fact]
        public void GameObjectFactoryAppendsAndPutsTheBackgroundFirst()
        {
            GameObject page = new GameObject("Page");
            GameObject first = GameObjectFactory.Create(PageA, page.transform);
            GameObject last = GameObjectFactory.Create(PageB, page.transform);

            // Called with only a parent, the factory makes a Bg object and moves it to index 0,
            // while path-built objects keep their creation order after it.
            GameObject bg = GameObjectFactory.Create(page.transform);

            Assert.Equal("Bg", bg.name);
            Assert.Same(bg.transform, page.transform.GetChild(0));
            Assert.Same(first.transform, page.transform.GetChild(1));
            Assert.Same(last.transform, page.transform.GetChild(2));
        }
    }
}
