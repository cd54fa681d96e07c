/*
 * Runs a PopGame one frame at a time and reads its private fields by reflection to check the
 * starting grid of tiles, that a tap pops one tile once, that the grid comes back after all 32
 * tiles pop, that Back ends the game, and a tile's hit test. Parallel tests are turned off because
 * taps and the Back button go through static input shared by the whole process.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PopGame.Tests
{
    public class GameTests
    {
        /// <summary>
        /// The array keeps the order of gameSprites, and the tests index tiles by that order.
        /// </summary>
        static PopGame.Tile[] Tiles(PopGame game)
        {
            FieldInfo field = typeof(PopGame).GetField("gameSprites", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((IEnumerable)field.GetValue(game)).Cast<PopGame.Tile>().ToArray();
        }

        static int NumBurst(PopGame game)
        {
            return (int)typeof(PopGame).GetField("numBurst", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        static PopGame StartedGame()
        {
            PopGame game = new PopGame();
            // A single frame is enough to lay out the tiles before any test reads them.
            game.RunOneFrame();
            return game;
        }

        static void Tap(PopGame game, Vector2 position)
        {
            PhoneStandIn.Touch(TouchLocationState.Pressed, position);
            game.RunOneFrame();
            // The release stays queued until the next frame the game runs.
            PhoneStandIn.Touch(TouchLocationState.Released, position);
        }

        [Fact]
        public void StartLays32WholeTilesInColumnsOfFour()
        {
            PopGame.Tile[] tiles = Tiles(StartedGame());
            Assert.Equal(32, tiles.Length);
            for (int i = 0; i < 32; i++)
            {
                // Worked example: tile 14 is in column 14 / 4 = 3 and row 14 % 4 = 2, so it sits
                // at (300, 240).
                Assert.Equal(new Vector2(i / 4 * 100, i % 4 * 120), tiles[i].TilePosition);
                Assert.False(tiles[i].Burst);
            }
        }

        [Fact]
        public void TapPopsOneTileOnce()
        {
            PopGame game = StartedGame();
            // The point (350, 300) lies within x 300..400 and y 240..360, which is tile 14. The
            // second tap must not pop it again or raise the count.
            Tap(game, new Vector2(350, 300));
            Tap(game, new Vector2(350, 300));

            PopGame.Tile[] tiles = Tiles(game);
            Assert.Equal(new[] { 14 }, Enumerable.Range(0, 32).Where(i => tiles[i].Burst));
            Assert.Equal(1, NumBurst(game));
        }

        [Fact]
        public void PoppingAll32BringsTheSheetBack()
        {
            PopGame game = StartedGame();
            PopGame.Tile[] tiles = Tiles(game);
            for (int i = 0; i < 32; i++)
            {
                Assert.Equal(i, NumBurst(game));
                // Adding (50, 60) taps the middle of each 100 by 120 tile.
                Tap(game, tiles[i].TilePosition + new Vector2(50, 60));
            }

            // After the 32nd pop, every tile is whole again and the count is back to zero.
            Assert.All(tiles, tile => Assert.False(tile.Burst));
            Assert.Equal(0, NumBurst(game));
        }

        [Fact]
        public void BackQuits()
        {
            PopGame game = new PopGame();
            bool timedOut = false;
            // If Back never ends the loop, the timer exits the game after ten seconds and flags
            // the timeout, so a failure ends the test instead of hanging it.
            using (Timer timer = new Timer(_ => { timedOut = true; game.Exit(); }, null, 10000, Timeout.Infinite))
            {
                PhoneStandIn.Back(true);
                game.Run();
                PhoneStandIn.Back(false);
            }
            Assert.False(timedOut);
        }

        [Fact]
        public void TileContainsOnlyPointsWithinItsTexture()
        {
            PopGame.Tile tile = Tiles(StartedGame())[5];

            // Tile 5 sits at (100, 120). Points one pixel outside each edge of the area from 100
            // to 200 and from 120 to 240 are rejected.
            Assert.True(tile.TileContains(new Vector2(150, 180)));
            Assert.False(tile.TileContains(new Vector2(99, 180)));
            Assert.False(tile.TileContains(new Vector2(201, 180)));
            Assert.False(tile.TileContains(new Vector2(150, 119)));
            Assert.False(tile.TileContains(new Vector2(150, 241)));
        }
    }
}
