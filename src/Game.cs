#region Using Statements
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace PopGame
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class PopGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        private int numOfTiles = 32;
        public int score;
        private bool gameOver;
        private int numBurst = 0;
        /// <summary>
        /// These are layout cursors advanced only in LoadContent and never rewound, so a second
        /// layout pass would continue from where the last one stopped.
        /// </summary>
        private int posY = 0;
        private int posX = 0;

        TouchCollection Touches;

        private List<ISprite> gameSprites = new List<ISprite>();
        private List<ISprite> gameSpriteRestart = new List<ISprite>();

        public PopGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // 333333 ticks of 100 ns is about 33.3 ms per update, so the game steps at roughly 30
            // frames per second.
            this.TargetElapsedTime = TimeSpan.FromTicks(333333);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft;
            graphics.IsFullScreen = true;
            // The 800x480 landscape back buffer matches the 8 by 4 grid of 100 by 120 cells built
            // in LoadContent.
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 480;
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Texture2D inTexture = Content.Load<Texture2D>("BubleWrap");
            Texture2D inTexturePop = Content.Load<Texture2D>("BubleWrapPoped");
            SoundEffect inPop = Content.Load<SoundEffect>("Pop");

            // Tiles are laid out in columns of four rows (y = 0, 120, 240, 360). When y reaches
            // 480 it wraps to 0 and x moves 100 right, so 32 tiles fill 8 columns at x = 0 to 700.
            for (int i = 0; i < numOfTiles; i++)
            {
                if (posY == 480)
                {
                    posY = 0;
                    posX += 100;
                    Vector2 inPosition = new Vector2(posX, posY);
                    Tile p = new Tile(inTexture, inPosition, inPop, inTexturePop);
                    gameSprites.Add(p);
                }
                else
                {
                    Vector2 inPosition = new Vector2(posX, posY);
                    Tile p = new Tile(inTexture, inPosition, inPop, inTexturePop);
                    gameSprites.Add(p);
                }
                posY += 120;
            }
        }


        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            // All tiles read this one snapshot during the frame, so every tile sees the same
            // touches.
            Touches = TouchPanel.GetState();

            foreach (ISprite p in gameSprites)
                p.Update(this);

            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {

            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();

            foreach (ISprite p in gameSprites)
                p.Draw(this);

            spriteBatch.End();

            base.Draw(gameTime);
        }


        public class Tile : ISprite
        {
            public Texture2D TileTexture;
            public int numPoped;
            public bool GameOver;
            public Texture2D TileTexturePoped;
            public Vector2 TilePosition;
            public bool Burst;
            public void ResetGame(PopGame game)
            {
                game.Reset();
            }

            public SoundEffect BubblePopSound;


            public void Draw(PopGame game)
            {

                if (!Burst)
                game.spriteBatch.Draw(TileTexture, TilePosition, Color.White);
                if (Burst)
                    game.spriteBatch.Draw(TileTexturePoped, TilePosition, Color.White);
            }

            public void Update(PopGame game)
            {
                foreach (TouchLocation tl in game.Touches)
                {
                    // Only the first frame of a touch counts, so holding a finger on a tile does
                    // not pop it again.
                    if (tl.State == TouchLocationState.Pressed)
                    {
                        // The Burst check means each tile adds to numBurst at most once per round,
                        // so numBurst reaching numOfTiles means every tile is popped.
                        if (!Burst && TileContains(tl.Position))
                        {
                            game.numBurst++;
                            BubblePopSound.Play();
                            Burst = true;

                            if (game.numBurst == game.numOfTiles)
                            {
                                game.gameOver = true;
                            }
                        }
                    }
                }
                // Reset clears gameOver, so only the tile that finished the round triggers the
                // reset. Tiles updated later in the same frame see it as false.
                if (game.gameOver)
                    ResetGame(game);
            }

            /// <summary>
            /// The edges are inclusive, so a touch exactly on the texture border counts as inside.
            /// </summary>
            public bool TileContains(Vector2 pos)
            {
                if (pos.X < TilePosition.X)
                    return false;

                if (pos.X > TilePosition.X + TileTexture.Width)
                    return false;

                if (pos.Y < TilePosition.Y)
                    return false;

                if (pos.Y > TilePosition.Y + TileTexture.Height)
                    return false;

                return true;
            }

            public Tile(Texture2D inTexture, Vector2 inPosition, SoundEffect inPop, Texture2D inTexturePop)
            {
                TileTexturePoped = inTexturePop;
                TileTexture = inTexture;
               
                TilePosition = inPosition;
                BubblePopSound = inPop;

            }

            /// <summary>
            /// This clears only the tile's state. The burst count is reset by PopGame.Reset.
            /// </summary>
            internal void Reset()
            {
                Burst = false;
            }
        }

        internal void Reset()
        {
            numBurst = 0;
            gameOver = false;

            // The cast to Tile assumes gameSprites holds only Tile. Any other ISprite would throw
            // InvalidCastException here.
            foreach (Tile p in gameSprites)
            {
                p.Reset();
            }
        }

        private interface ISprite
        {
            void Draw(PopGame game);
            void Update(PopGame game);
            void ResetGame(PopGame game);
        }
    }
}
