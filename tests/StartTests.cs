/*
 * Checks the state the demo scene reaches after startup, and that the command runner refuses text
 * it cannot read.
 */
using UnityEngine;
using VELRALIX;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void StartLoadsTheFirstRoomWithThePlayerAndEndsTheFade()
    {
        var room1 = Get<Room>("Room1");
        Assert.Same(room1, RoomManager.ii.activeRoom);
        Assert.Same(room1, Player.CurrentRoom);
        Assert.Contains(Player, room1.ActorsInRoom);
        Assert.True(VELRALIX_CameraEffects.ii.FadedIn);
        Assert.False(VELRALIX_CameraEffects.ii.fadeImage.enabled);
        Assert.Equal(room1.transform.position, Camera.main.transform.position);
    }

    [Fact]
    public void AnUnreadableCommandIsRefused()
    {
        // An unknown command throws, while a valid wait command runs without error.
        Assert.ThrowsAny<System.Exception>(() => Commands.Run("bogus"));
        Commands.Run("wait 0.1");
    }
}
