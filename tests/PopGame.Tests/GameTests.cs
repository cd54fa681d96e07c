using System.Collections;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PopGame.Tests
{
    public class GameTests
    {
        static PopGame.Tile[] Tiles(PopGame game)
        {
            FieldInfo field = typeof(PopGame).GetField("gameSprites", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((IEnumerable)field.GetValue(game)).Cast<PopGame.Tile>().ToArray();
        }

        [Fact]
        public void StartLays32WholeTilesInColumnsOfFour()
        {
            PopGame game = new PopGame();
            game.RunOneFrame();

            PopGame.Tile[] tiles = Tiles(game);
            Assert.Equal(32, tiles.Length);
            for (int i = 0; i < 32; i++)
            {
                Assert.Equal(new Vector2(i / 4 * 100, i % 4 * 120), tiles[i].TilePosition);
                Assert.False(tiles[i].Burst);
            }
        }
    }
}
