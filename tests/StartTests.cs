/*
 * Checks the offline start path: GameScene.Build assembles the scene, and a single frame runs
 * start-up. The test then asserts the offline status line in chat, the hidden menus, pop-ups and
 * cursor, and that the device user entity stands at the spawn point with its camera active and
 * loading finished.
 */
using Example;
using IxvaVo;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : SceneTest
    {
        [Fact]
        public void Offline_start_spawns_the_device_user_at_the_spawn_point_and_ends_loading()
        {
            GameScene scene = GameScene.Build();
            // The spawn point is moved before the first frame, so the asserted position shows the
            // spawn read it during start-up.
            scene.SpawnPoint.position = new Vector3(3, 0, 5);

            EngineHost.Frame();

            Assert.Contains("Application State [Offline]", scene.ChatText.text);
            Assert.False(scene.Ui._Main_Menu_Panel.MainMenuPanel.activeSelf);
            Assert.False(scene.Ui._Settings_Menu_Panel._GameObject.activeSelf);
            Assert.False(scene.Ui.PopUp_Windows.PopUp_Windows_Panel.activeSelf);
            Assert.False(Cursor.visible);

            // The world's user entities are keyed by user name, here "Offline_Player".
            Entity user = scene.World.DataBase.GameWorld_UsersEntities_Dictionary["Offline_Player"];
            Assert.Equal("Offline_Player", user.IdentityData.NAME);
            Assert.True(user.thisGlobalUser.isDeviceUser);
            Assert.True(user.thisGlobalUser.isSpawn_Completed);
            Assert.Equal(new Vector3(3, 0, 5), user.transform.position);
            Assert.True(user.thisGlobalUser._NetworkCamera.isActiveAndEnabled);
            Assert.False(scene.World.scene_Transition_Manager.isLoading);
            Assert.False(scene.World.scene_Transition_Manager.gameObject.activeSelf);
        }
    }
}
