/*
 * Checks the main menu's Play, Quit and Controls back buttons from a fresh Program.Start, and that
 * HexagonalRuleTile reports its type argument as its neighbour type.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Empty, used only as a type argument whose identity the tile must report back.
    /// </summary>
    class SomeNeighbor
    {
    }

    [Fact]
    public void PlayLoadsTheLevelAndHidesTheCursor()
    {
        Program.Start();
        Assert.True(Cursor.visible);
        Game.Play("click Main PlayGame");
        Assert.Equal(new[] { "GB Scene" }, Engine.scenes);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        Program.Start();
        Game.Play("click Main QuitGame");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void BackOnTheControlsPanelShowsMain()
    {
        Program.Start();
        Assert.False(Engine.FindAny("Controls").activeSelf);
        Game.Play("open Controls");
        // Main is hidden by hand, so the later check proves goBack itself shows it again without
        // leaving MainMenu.
        Engine.FindAny("Main").SetActive(false);
        Assert.True(Engine.FindAny("Controls").activeSelf);
        Game.Play("click Controls goBack");
        Assert.False(Engine.FindAny("Controls").activeSelf);
        Assert.True(Engine.FindAny("Main").activeSelf);
        Assert.Equal(new[] { "MainMenu" }, Engine.scenes);
    }

    [Fact]
    public void HexagonalRuleTileTakesItsNeighbourTypeFromT()
    {
        Assert.Equal(typeof(SomeNeighbor), new HexagonalRuleTile<SomeNeighbor>().m_NeighborType);
    }
}
