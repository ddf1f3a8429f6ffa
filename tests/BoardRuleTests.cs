using DG.Tweening;
using System.Linq;
using Xunit;

/// <summary>
/// The board's rules as a user meets them: each kind of piece's path (PathManager), and each
/// element's effect on a move (ElementManager, TileUtility) taken back by the undo button
/// (UndoManager). Boards are shipped levels (designs in StreamingAssets/LevelMaker/Program.cs)
/// or, for the paths, one of the test's own.
/// </summary>
public class BoardRuleTests
{
    /// <summary>The path `show` prints for the piece while it is selected ("" when none).</summary>
    static string PathOf(string piece)
    {
        string shown = Harness.Run("tap piece:" + piece, "show", "tap piece:" + piece);
        return shown.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("path " + piece + ":")) ?? "";
    }

    static string Undo() => Harness.Run("click undoButton", "wait 1", "show");

    [Fact]
    public void EachKindOfPieceRunsAlongItsLineUntilABlockedTileAPieceOrTheEdge()
    {
        // Row 4 holds H with a flip and the empty centre; column 4 V with a pillar; R and L on the diagonals.
        Levels.Play(0, 2, Levels.Write("X44 H41 F42 V14 P24 R33 L11"));

        Assert.Equal("path Horizontal: 4,0 4,2 4,3", PathOf("Horizontal")); // edge; over a flip alone, stopped before the hole
        Assert.Equal("path Vertical: 0,4 2,4", PathOf("Vertical"));         // edge; the pillar is the last stop
        Assert.Equal("path RightDiagonal: 2,4 4,2 5,1 6,0", PathOf("RightDiagonal"));
        Assert.Equal("path LeftDiagonal: 0,0 2,2 3,3", PathOf("LeftDiagonal")); // up to the piece it would stack on
    }

    [Fact]
    public void FlipStopsAStackAndTurnsItOverUndoTurnsItBack()
    {
        Levels.Play(1, 1); // H41 carrying V, flip at 44
        Assert.Equal("path Horizontal: 4,0 4,2 4,3 4,4", PathOf("Horizontal"));

        Assert.Contains("piece Vertical at 4,4 stack [Horizontal]", Levels.Moves("41-44") + Levels.Show());
        Assert.Contains("piece Horizontal at 4,1 stack [Vertical]", Undo());
    }

    [Fact]
    public void TriggerSwitchesItsTargetOffAndOnByTheSidePassedUndoSwitchesBack()
    {
        Levels.Play(1, 7); // H40 carrying V, an H trigger at 41 switching the flip at 43
        Levels.Moves("40-42");
        Assert.Contains("tile 4,3 Flip off", Levels.Show());
        // The switch's other arrow now plays; the one it stopped is hidden.
        TriggerController trigger = Levels.Tile(4, 1).GetComponentInChildren<TriggerController>();
        Assert.Equal(0f, trigger.transform.GetChild(3).GetChild(0).GetChild(trigger.triggerLeftSeq.IsPlaying() ? 1 : 2).GetComponent<UnityEngine.SpriteRenderer>().color.a);
        Levels.Moves("42-40");
        string back = Levels.Show();
        Assert.DoesNotContain("tile 4,3 Flip off", back);
        Assert.Contains("piece Horizontal at 4,0", back);

        string undone = Undo();
        Assert.Contains("tile 4,3 Flip off", undone);
        Assert.Contains("piece Horizontal at 4,2", undone);
        undone = Undo();
        Assert.DoesNotContain("tile 4,3 Flip off", undone);
        Assert.Contains("piece Horizontal at 4,0 stack [Vertical]", undone);
    }

    [Fact]
    public void BrokenTileBreaksOnceCrossedAndBlocksUndoMendsIt()
    {
        Levels.Play(0, 8); // V11, H41, broken at 44
        Levels.Moves("11-41 41-46");
        Assert.Contains("tile 4,4 BrokenTile broken", Levels.Show());
        Assert.Equal("path Horizontal: 4,5 4,7", PathOf("Horizontal"));

        string undone = Undo();
        Assert.Contains("tile 4,4 BrokenTile\n", undone.Replace("\r", ""));
        Assert.Contains("piece Horizontal at 4,1 stack [Vertical]", undone);
    }

    [Fact]
    public void DirectionTileLetsAPiecePassFromItsOpenSideOnlyAndIsNeverAStop()
    {
        Levels.Play(0, 9); // H46, direction tile at 44 open to the left
        Assert.Equal("path Horizontal: 4,5 4,3 4,2 4,1 4,7", PathOf("Horizontal"));
        Levels.Moves("46-43");
        Assert.Equal("path Horizontal: 4,2 4,1", PathOf("Horizontal"));
        Assert.Contains("piece Horizontal at 4,6", Undo());
    }

    [Fact]
    public void JumpTileSendsThePieceToItsDestinationUndoBringsItBack()
    {
        Levels.Play(2, 1); // H41, jump 44 > 74
        Assert.Contains("piece Horizontal at 7,4", Levels.Moves("41-44") + Levels.Show());
        Assert.Contains("piece Horizontal at 4,1", Undo());
    }

    [Fact]
    public void PillarSplitsAStackAcrossItUndoJoinsItAgain()
    {
        Levels.Play(3, 1); // H41 carrying V, pillar at 44
        Levels.Moves("41-44");
        string split = Levels.Show();
        Assert.Contains("piece Horizontal at 4,3", split);
        Assert.Contains("piece Vertical at 4,5", split);
        Assert.Contains("piece Horizontal at 4,1 stack [Vertical]", Undo());
    }

    [Fact]
    public void SwapTileExchangesThePieceWithTheOneOnItsPairUndoExchangesBack()
    {
        Levels.Play(4, 1); // H41, swap 44 = 77 where V stands
        Levels.Moves("41-44");
        Harness.Run("wait 2"); // the swap's animation
        string swapped = Levels.Show();
        Assert.Contains("piece Horizontal at 7,7", swapped);
        Assert.Contains("piece Vertical at 4,4", swapped);
        string undone = Undo();
        Assert.Contains("piece Horizontal at 4,1", undone);
        Assert.Contains("piece Vertical at 7,7", undone);

        // A stack on the pair: undo puts the piece it carries back on the pair too.
        Levels.Play(0, 2, Levels.Write("H41 S44=77 V77R E74"));
        Levels.Moves("41-44");
        Harness.Run("wait 2");
        Assert.Contains("piece Vertical at 7,7 stack [RightDiagonal]", Undo());
        Assert.Equal(new UnityEngine.Vector2(7, 7), Levels.Piece(PlayerType.RightDiagonal).currentGridPosition);
    }

    [Fact]
    public void GodTileLetsItsPieceReachItsPoweredTilesOffItsLineUndoReturnsIt()
    {
        Levels.Play(5, 5); // L00, god tile 33 powering 83 and 07
        Levels.Moves("00-33 33-07");
        Harness.Run("wait 2"); // 07 is a flip
        Assert.Contains("piece LeftDiagonal at 0,7", Levels.Show());
        Assert.Contains("piece LeftDiagonal at 3,3", Undo());
    }

    [Fact]
    public void InterchangeTileSwapsItsTwoPiecesOnceUndoRestoresThemAndTheTile()
    {
        Levels.Play(6, 1); // H21, V77, interchange of H and V at 24
        Levels.Moves("21-24");
        string swapped = Levels.Show();
        Assert.Contains("piece Horizontal at 7,7", swapped);
        Assert.Contains("piece Vertical at 2,4", swapped);
        Assert.Contains("tile 2,4 InterchangeTile Horizontal/Vertical off", swapped);
        string undone = Undo();
        Assert.Contains("piece Horizontal at 2,1", undone);
        Assert.Contains("piece Vertical at 7,7", undone);
        Assert.Contains("tile 2,4 InterchangeTile Horizontal/Vertical\n", undone.Replace("\r", ""));

        // A stack leaving by the end portal turns off the interchange of the piece it carries.
        Levels.Play(0, 2, Levels.Write("H41V E47 I22:VR R80"));
        Assert.Contains("tile 2,2 InterchangeTile Vertical/RightDiagonal off", Levels.Moves("41-47") + Levels.Show());
        Levels.Play(0, 2, Levels.Write("H41V E47 I22:VR R80|41-47 80-17")); // and so it does when walked in hint mode
        Harness.Run("click hintButton", "wait 1");
        Assert.Contains("tile 2,2 InterchangeTile Vertical/RightDiagonal off", Levels.Moves("41-47") + Harness.Run("wait 2", "show"));

        // In power save mode the pieces have no glow planes to swap back.
        Levels.Play(6, 1, null, "SavePower=1");
        Levels.Moves("21-24");
        Assert.Contains("piece Horizontal at 2,1", Undo());
    }
}
