/*
 * Runs a single-screen brick-breaking game on XNA as one class whose string field gamestate picks,
 * in both Update and Draw, which screen's update and draw methods run each frame; the intro screen
 * and the trial buy prompt also change state from their draw code. During play, updateGameplay
 * moves balls, shots and falling pickups by the shared BulletTime factor and bounces balls off the
 * paddle, shield pieces and blocks using the direction codes from rectBlock. Levels come from
 * pairing getMap, which picks a MapClass grid with its side length and name, with buildMap, which
 * turns that grid into blockList. Score, combo and multiplyer feed the HUD bars, while lives,
 * shells, shield and paddle width change through pickups chosen by givePower and geExtraliv. The
 * top-score list is loaded and saved by a small storage state machine: Update and the score code
 * set mode to Load or Save, and switchMode walks storageState from device selection to an open
 * container before LoadData or SaveData runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Collections.Generic;
using DoCoNoid.Entities;

namespace DoCoNoid
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Key for the switches in Update and Draw; the values used are intro, title, info,
        /// entering, gameplay, paus, gameover, joke and exiting, and any other string makes Update
        /// run no screen logic and Draw show little more than the background.
        /// </summary>
        public String gamestate = "intro";
        /// <summary>
        /// Input lockout in frames after a state change: each screen's update method (for the
        /// intro, its draw method) counts it down and reads buttons only once it drops below 1, so
        /// a button still held from the previous screen does not act again; it starts at 50 to hold
        /// the intro text on screen.
        /// </summary>
        int gamestateDelay = 50;
        /// <summary>
        /// Reload value for gamestateDelay on every state change, 20 frames.
        /// </summary>
        int gamestateDelayTime = 20;
        /// <summary>
        /// True while the player may launch a ball with A; pressA sets it and initNewBall clears
        /// it, so one press gives one ball.
        /// </summary>
        bool startklar = true;
        /// <summary>
        /// Highlighted menu item, 1 to 3 on the title screen and 1 to 2 on the pause screen; both
        /// menus share this one field.
        /// </summary>
        int titleButtons = 1;
        /// <summary>
        /// Frames left before the stick or D-pad may move the selection again; it keeps counting
        /// below zero while idle, so the first move acts at once and a held direction then repeats
        /// every 10 frames.
        /// </summary>
        int btnDelay = 10;
        /// <summary>
        /// Starting level chosen on the title screen, wrapped to stay within 1 to 30.
        /// </summary>
        int selectedLevel = 1;

        /// <summary>
        /// 800 by 600 area matching the back buffer, used for full-screen overlays and the HUD.
        /// </summary>
        Rectangle fullScreenRect = new Rectangle(0, 0, 800, 600);

        /// <summary>
        /// Number of clouds created in Initialize.
        /// </summary>
        int cloudAmount = 8;
        /// <summary>
        /// Which 800-pixel slice of the day-night background is shown, running 1 to 1023; drawBg
        /// turns it into the background offset and decides star visibility from it.
        /// </summary>
        int timeStep = 1;
        /// <summary>
        /// Updates left until timeStep advances; after the first 60 it reloads with 10, and since
        /// the step fires when it passes below 0, each step lasts 11 Updates.
        /// </summary>
        int timeStepDelay = 60;

        /// <summary>
        /// Tint for the day-night background: white normally, red while bullet time is held.
        /// </summary>
        Color daynightColor = Color.White;

        /// <summary>
        /// Background clouds, moved every second Update and drawn by drawBg.
        /// </summary>
        List<Cloud> cloudsList = new List<Cloud>();

        /// <summary>
        /// Updates left until the clouds move; after the first run it reloads with 1, so counting
        /// 1, 0, -1 moves them on every second Update.
        /// </summary>
        int cloudSpeedDelay = 5;

        // This is where the mode is stored. Change this to use a different storage mode.
        private SaveLoadMode mode = SaveLoadMode.None;

        // These variables handle if a save or load is requested, and the status of the save/load function.
        private StorageState storageState = StorageState.NotSaving;
        /// <summary>
        /// Controller read by every screen after the intro; set from the pad that pressed Start on
        /// the intro or from the gamer who signed in.
        /// </summary>
        private PlayerIndex playerIndex;

        // Keep track of what device will be used to save the game
        private StorageDevice storageDevice;
        /// <summary>
        /// Open container holding save.txt; it is non-null only from the end of
        /// OpeningStorageContainer until SaveData or LoadData disposes it.
        /// </summary>
        private StorageContainer storageContainer;

        /// <summary>
        /// Pending storage request: switchMode acts only while this is Load or Save and sets it
        /// back to None once the data has been read or written.
        /// </summary>
        enum SaveLoadMode { None, Load, Save };
        /// <summary>
        /// Steps of the storage state machine in the order UpdateStorage walks them: choose a
        /// device if none is connected, wait for the selector, open the container, wait for it,
        /// then ReadyToUse lets switchMode run SaveData or LoadData.
        /// </summary>
        enum StorageState
        {
            NotSaving,
            SelectStorageDevice,
            SelectingStorageDevice,
            OpenStorageContainer,
            OpeningStorageContainer,
            ReadyToUse
        };

        /// <summary>
        /// Stars drawn over the night ends of the background cycle.
        /// </summary>
        List<Star> starList = new List<Star>();

        /// <summary>
        /// One-element placeholder until loadInfo in Initialize replaces it with the 26 tips shown
        /// on the entering screen.
        /// </summary>
        string[] infoString = new string[1];

        private void SaveToDevice(IAsyncResult result)
        {
        }

        public bool playerIndexSet = false;
        /// <summary>
        /// While true, Update never requests a load of the score list.
        /// </summary>
        public bool tempGame = false;

        #region Var

        /// <summary>
        /// Playfield limits: Initialize sets them to 640 and 568 (the back buffer minus the
        /// 160-pixel HUD column, and minus 32 in height); entities receive them as bounds and
        /// buildMap centres the blocks on maxX.
        /// </summary>
        float maxX, maxY;
        /// <summary>
        /// Title-safe area of the viewport; safeX is shifted 32 pixels right of it.
        /// </summary>
        int safeX, safeY, safeWidth, safeHeight;
        /// <summary>
        /// Margin of 32 pixels added to block and shield positions.
        /// </summary>
        int offset;

        Vector2 vecBtnStart, vecBtnHow, vecBtnExit, vecBtnResume;
        Texture2D btnStart, btnHow, btnExit, btnResume;
        Vector2 vecBtnSelect;
        Texture2D btnSelect, btnA, titleTitle, pausedTitle;
        Vector2 vecTitle;
        Texture2D darkAlpha;
        Texture2D bg, dayNightBg;
        Cloud clouds;
        
        /// <summary>
        /// Shared random source for picking the tip shown on the entering screen.
        /// </summary>
        Random Rand = new Random();
        /// <summary>
        /// Index into infoString of the tip shown on the entering screen, chosen by newRand.
        /// </summary>
        int infoRand;

        /// <summary>
        /// HUD bars: progressBar is drawn from combo and multiplyBar from multiplyer.
        /// </summary>
        MultiBar progressBar;MultiBar multiplyBar;
        Vector2 progressVec, multiVec;

        /// <summary>
        /// HUD bar drawn from ballsLeft.
        /// </summary>
        BallBar ballBar;
        Vector2 ballBarVec;

        /// <summary>
        /// HUD bar drawn from the bullet-time charge in bulletdelay.
        /// </summary>
        MultiBar bulletBar;
        Vector2 bulletBarVec;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch; SpriteFont spriteFont; 
        SpriteFont debugtext; SpriteFont enteringFont;
        SpriteFont mainFont; SpriteFont scoreText;

        /// <summary>
        /// Speed handed to the Player constructor.
        /// </summary>
        float playerSpeed = 200;

        int moveSpeed = 8;

        /// <summary>
        /// Text helper used for the score, the shell count and the player name.
        /// </summary>
        Stats stats;
        Player player; Hud hud;

        //X-osition for hud
        Vector2 hudpos;

        Rectangle barrect;
        int barStep;
        /// <summary>
        /// Score multiplier from 0 to 8; each block contact scores 10 times it, or 10 when it is 0,
        /// and updateBar raises it by one each time combo reaches 8.
        /// </summary>
        int multiplyer;

        /// <summary>
        /// Selects the combo rules: when true, paddle hits reset combo and lower multiplyer, block
        /// hits raise combo and totalCombo, and clearing a level keeps both; when false, paddle
        /// hits raise combo and a cleared level resets combo and multiplyer.
        /// </summary>
        bool oldMulti = false;

        Texture2D comboImage;

        /// <summary>
        /// Frames left before shoot may fire again; set to 8 per shot and counted down in
        /// updateGameplay.
        /// </summary>
        int shotCoolDown = 0;
        /// <summary>
        /// Ammunition; each gun pickup adds 10 and each shot uses 1.
        /// </summary>
        int shells = 0;
        /// <summary>
        /// True while a shield row exists; shield() builds a new row only when it is false.
        /// </summary>
        bool shieldOn = false;

        /// <summary>
        /// Rotating counter stepped once per Update through 0 to 4; givePower reads it to pick the
        /// pickup type.
        /// </summary>
        int pwrresult;
        /// <summary>
        /// Balls in play; the first comes from initNewBall and more from the multiball pickup.
        /// </summary>
        List<Ball> ballList = new List<Ball>();
        /// <summary>
        /// Lives; starts at 5, loses one when the last ball falls out and gains one from the
        /// plus-ball pickup.
        /// </summary>
        int ballsLeft = 5;

        /// <summary>
        /// Shots in flight; cleared on every frame of bullet time and when a life is lost or a
        /// level ends.
        /// </summary>
        List<ShotBullet> shotList = new List<ShotBullet>();

        /// <summary>
        /// Paddle size given to the Player constructor, 64 by 32.
        /// </summary>
        int playerWidth;
        int playerHeight;
        /// <summary>
        /// Shield pieces under the paddle; each is removed on its first ball contact.
        /// </summary>
        List<SoftBlock> shieldList = new List<SoftBlock>();
        /// <summary>
        /// Falling pickups; givePower adds one only while fewer than 2 are falling.
        /// </summary>
        List<PWR> pwrList = new List<PWR>();
        SoftBlock[,] softBlock;
        /// <summary>
        /// Blocks of the current level, filled by buildMap; an empty list ends the level.
        /// </summary>
        List<SoftBlock> blockList = new List<SoftBlock>();

        /// <summary>
        /// Pending handle of the device selector or container-open call, polled by UpdateStorage.
        /// </summary>
        private IAsyncResult asyncResult;

        /// <summary>
        /// Ball and block bounds rebuilt for each pair tested in blockHit.
        /// </summary>
        Rectangle tempBallRect, tempBlockRect;

        /// <summary>
        /// Levels cleared this game; Update maps it to svarighetsGrad and resetAll sets it back to
        /// 0.
        /// </summary>
        int clearedLevels = 0;

        /// <summary>
        /// Level number 1 to 30 that getMap loads; wraps to 1 after 30.
        /// </summary>
        int activeLevel = 1;

        /// <summary>
        /// Side length of the square part of map that buildMap reads; set together with map by
        /// getMap.
        /// </summary>
        int maplength;
        /// <summary>
        /// Level grid from MapClass; buildMap reads map[x, y] with x as the row and y as the
        /// column.
        /// </summary>
        int[,] map = new int[8,8];
        /// <summary>
        /// Source of the level grids, one method per level.
        /// </summary>
        MapClass mapClass;

        float bullettimeResetDelay = 200;

        //Score
        int score;
        /// <summary>
        /// Score text rebuilt each gameplay frame; the game-over screen still shows it after
        /// resetAll has zeroed score.
        /// </summary>
        string scoreString;
        Vector2 scorePos, shellPos;

        //Combo
        int combo, totalCombo;

        //Bullettime
        bool bulletBool = false;

        /// <summary>
        /// Bullet-time charge in seconds, 0 to 2: it grows by the frame time while bullet time is
        /// off and only one ball is in play, and is set to 0 while bullet time runs or several
        /// balls exist.
        /// </summary>
        float bulletdelay = 0f;
        /// <summary>
        /// Time scale passed to the updates of balls, shots, pickups and the paddle and to block
        /// drawing: updateBulletTime sets it to a quarter of the frame's milliseconds normally and
        /// shrinks it each frame of bullet time; it starts at 8.
        /// </summary>
        float BulletTime = 8f;

        /// <summary>
        /// Ten lines of the top-score list; the HUD shows the first three.
        /// </summary>
        List<string> scoreList = new List<string>();
        /// <summary>
        /// Ten lines of the top-score list for the game-over screen.
        /// </summary>
        List<string> gameOverScoreList = new List<string>();
        bool exitBool = true;

        int jokeDelay = 1500;
        /// <summary>
        /// Speed factor applied to every paddle bounce; Update sets it from clearedLevels.
        /// </summary>
        public float svarighetsGrad = 1.1f;

        /// <summary>
        /// True while geExtraliv may drop a plus-ball pickup; cleared when one drops and set again
        /// when it is caught, missed or cleared by resetPups.
        /// </summary>
        bool plussBallPossible = true;
        /// <summary>
        /// Which paddle edge fires next; shoot flips it after each shot.
        /// </summary>
        bool leftRight = true;
        
        /// <summary>
        /// Shows the A prompt above the paddle while a ball waits to be launched.
        /// </summary>
        bool buttonAisVisible = false;

        /// <summary>
        /// Online score sync component, created in Initialize and added to Components so
        /// base.Update runs it.
        /// </summary>
        SpynDoctor.OnlineDataSyncManager mSyncManager = null;
        /// <summary>
        /// Top-score list; stays null until LoadData reads it, a failed load or failed container
        /// open builds an empty one, or the entering screen creates one.
        /// </summary>
        SpynDoctor.TopScoreListContainer mScores = null;
        /// <summary>
        /// Signed-in gamer whose gamertag goes into score entries; null when nobody is signed in.
        /// </summary>
        SignedInGamer mPlayer = null;
        /// <summary>
        /// Which list inside mScores entries are added to and read from.
        /// </summary>
        int listIndex = 0;
        
        #endregion

        #region Public var
        /// <summary>
        /// True while the steel-ball pickup lasts: balls pass through blocks without bouncing,
        /// release no pickups and play a different hit sound.
        /// </summary>
        public bool steelBool = false;
        /// <summary>
        /// Frames of steel ball left, set to 360 by steelBall.
        /// </summary>
        int steelDelay = 0;
        /// <summary>
        /// Level number text shown on the entering screen.
        /// </summary>
        string levelString;
        /// <summary>
        /// Level name shown on the entering screen.
        /// </summary>
        string levelNameString;
        Texture2D enteringBg;
        Texture2D infobox;
        #endregion

        #region Audio
        AudioEngine audioEngine;
        WaveBank waveBank;
        /// <summary>
        /// Cue bank for every sound played through trackCue.
        /// </summary>
        public SoundBank soundBank;
        /// <summary>
        /// Last cue fetched; each sound replaces it with a new cue from soundBank before playing.
        /// </summary>
        public Cue trackCue;
        /// <summary>
        /// Instance of the bullet-time sound, played each frame bulletBool is set and stopped
        /// otherwise.
        /// </summary>
        SoundEffectInstance BulletTimeSound;
        SoundEffect engineSound;
        #endregion

        Texture2D buy;
        bool marketPlaceWasShown = false;
        Texture2D BuyScreen;

        /// <summary>
        /// Texture number and position of the previous cloud, kept so initClouds can reroll a
        /// repeat.
        /// </summary>
        int savedResult = 0;
        int savedRandX = 0;
        int savedRandY = 0;
        
        /// <summary>
        /// Texture number 1 to 8 for the cloud being created.
        /// </summary>
        int resultRand = 0;

        /// <summary>
        /// Sets a full-screen 800 by 600 back buffer and adds the gamer services component, which
        /// the Guide calls and sign-in events used throughout the class rely on.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);

            graphics.IsFullScreen = true;
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            graphics.PreferMultiSampling = false;

            Content.RootDirectory = "Content";

            graphics.ApplyChanges();

            // Registered before the sign-in events are hooked; those events fire whenever a gamer
            // profile signs in or out.
            Components.Add(new GamerServicesComponent(this));
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(SignedInGamer_SignedIn);
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
        }

        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            // There are no signed in gamers
            this.Window.Title = "No Gamers Signed In";
            // Any exception from these calls is swallowed so a sign-out never stops the game; the
            // player lands on the title with no gamer and is offered sign-in for one profile.
            try
            {
                gamestate = "title";
                mPlayer = null;
                Guide.ShowSignIn(1, false);
            }
            catch (Exception)
            { }
        }

        void SignedInGamer_SignedIn(object sender, SignedInEventArgs e)
        {
            // A gamer signed in
            this.Window.Title = "Gamer Signed In - " + e.Gamer.Gamertag;
            // The gamer's controller becomes playerIndex, so that pad drives the menus and play
            // from now on.
            mPlayer = e.Gamer;
            playerIndex = e.Gamer.PlayerIndex;
            // Starts the score sync only for a full-game gamer who is on Live and allowed online
            // sessions.
            if (!Guide.IsTrialMode && mPlayer != null && mPlayer.IsSignedInToLive && mPlayer.Privileges.AllowOnlineSessions)
            {
                mSyncManager.start(mPlayer, mScores);
            }
        }

        #region Initialize
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // MapClass must exist before getMap, which loads the grid for activeLevel's starting
            // value of 1.
            mapClass = new MapClass();

            getMap();

            // Playfield is the back buffer minus the HUD: 800 − 160 = 640 wide and 600 − 32 = 568
            // high.
            maxX = graphics.PreferredBackBufferWidth - 160;
            maxY = graphics.PreferredBackBufferHeight - 32;

            safeX = graphics.GraphicsDevice.Viewport.TitleSafeArea.X + 32;
            safeY = graphics.GraphicsDevice.Viewport.TitleSafeArea.Y;
            safeWidth = graphics.GraphicsDevice.Viewport.TitleSafeArea.Width;
            safeHeight = graphics.GraphicsDevice.Viewport.TitleSafeArea.Height;

            offset = 32;

            hudpos.X = 0;
            hudpos.Y = 0;

            // barStep is still 0 here, so the rectangle starts with zero width.
            barrect = new Rectangle(graphics.PreferredBackBufferWidth - 154, 118, barStep, 32);
            barStep = 0;

            // HUD elements sit 156 pixels from the right edge, at x = 644, inside the 160-pixel
            // HUD strip.
            progressVec = new Vector2(graphics.PreferredBackBufferWidth - 156, 120);
            multiVec = new Vector2(graphics.PreferredBackBufferWidth - 156, 152);

            ballBarVec = new Vector2(graphics.PreferredBackBufferWidth - 156, 245);

            bulletBarVec = new Vector2(graphics.PreferredBackBufferWidth - 156, 380);

            softBlock = new SoftBlock[24, 24];

            blockList = new List<SoftBlock>();

            playerWidth = 64; playerHeight = 32;

            score = 0;
            // Starting score position; updateGameplay moves its x each frame to right-align the
            // digits.
            scorePos = new Vector2(graphics.PreferredBackBufferWidth - 153, 52);
            shellPos = new Vector2(graphics.PreferredBackBufferWidth - 66, 295);

            combo = 0;
            totalCombo = 0;
            multiplyer = 0;

            bulletBool = false;
            BulletTime = 8f;

            // Menu buttons sit 100 pixels left of centre (x = 300) and 50 pixels apart from y =
            // 256; Resume shares the level-select row at 356.
            vecBtnStart = new Vector2(graphics.PreferredBackBufferWidth / 2 - 100, 256);
            vecBtnHow = new Vector2(graphics.PreferredBackBufferWidth / 2 - 100, 306);
            vecBtnSelect = new Vector2(graphics.PreferredBackBufferWidth / 2 - 100, 356);
            vecBtnExit = new Vector2(graphics.PreferredBackBufferWidth / 2 - 100, 406);
            vecBtnResume = new Vector2(graphics.PreferredBackBufferWidth / 2 - 100, 356);
            vecTitle = new Vector2(graphics.PreferredBackBufferWidth / 2 - 250, 80);

            scoreString = "";
            // Added as a component so base.Update runs the sync manager along with the game.
            mSyncManager = new SpynDoctor.OnlineDataSyncManager(0, this);
            Components.Add(mSyncManager);

            // Both score lists get 10 placeholder lines so fillScoreLists and the HUD can index
            // them by position.
            for (int scoresMax = 0; scoresMax < 10; scoresMax++)
            {
                scoreList.Add("No entry");
                gameOverScoreList.Add("No entry");
            }

            // Cleared before adding cloudAmount clouds so the list holds exactly that many.
            cloudsList.Clear();

            for (int i = 0; i < cloudAmount; i++)
            {
                initClouds();
            }

            initStars();

            // loadInfo must run before infoRand is picked, since the pick ranges over
            // infoString.Length.
            loadInfo();

            infoRand = Rand.Next(0, infoString.Length);

            base.Initialize();
        }
        #endregion

        private void loadInfo()
        {
            // The 26 tips are shown one at a time on the entering screen; newRand picks which.
            infoString = new string[26];
            infoString[0] = "Random randInfo is not working... But who cares?!";
            infoString[1] = "You can either shoot with X or RT";
            infoString[2] = "You can increase speed with both Y and LT";
            infoString[3] = "Try to increase your aiming skills by slowing down time with B";
            infoString[4] = "The more in the center of the shuttle the ball hits, the straighter up the ball \ngoes.";
            infoString[5] = "There's a limit on the amount of shells you can collect";
            infoString[6] = "It is only possible to slow down time when there's just one ball in-game";
            infoString[7] = "All your shields must be used up before you can get new ones";
            infoString[8] = "Matte & Patte were two legendary journalists on the Swedish cult mag \nSEGA FORCE";
            infoString[9] = "'Those who brought us this game-heavens-shining-gem has been as\n committed to their job as a pastry packer with 20 years in the profession'\n - Matte on Terminator 2 The Movie (Genesis)";
            infoString[10] = "Use Redstone... oh wait, wrong game..";
            infoString[11] = "Cats can make you sneeze";
            infoString[12] = "Something... 'all of your bricks' something... something.. 'to us'\n - overheard at town";
            infoString[13] = "'Your health is getting low, watch that!'\n - Guild Master";
            infoString[14] = "'Try to get your combat multiplier even higher!'\n - Guild Master";
            infoString[15] = "Follow zenvinix on Twitter: @zenvinixDev";
            infoString[16] = "Global scoreboard component, by Spyn Doctor";
            infoString[17] = "First game!";
            infoString[18] = "'Give and take! Ratta-tatta-BOOM. Sklabadaff! Shoot so the sh*t splatters! \nAnd be shot at by bizarre craft that makes a T-ford seem modern, but are \nmore toxic than moonshine.'    -SEGA FORCE review of Empire of Steel";
            infoString[19] = "'Given the blood and the bouncing t*ts the game is mediocre…… Patte thinks.'";
            infoString[20] = "'MACKE! CALL THE PROSECUTOR!'!";
            infoString[21] = "'Now we know the release date for Mega CD! Certainly! \nHow can this be? Well, it was almost two months ago ...'\n -SEGA FORCE Where you get the latest news";
            infoString[22] = "'It's not that the graphics are bad, on the contrary, it is very good. \nIt's just not for my taste! Too many disgusting colors spoil the mood.' \n - Patte";
            infoString[23] = "'It is built up of so called shaded polygon mesh'\n -SEGA FORCE reviews their first 3d-game";
            infoString[24] = "Don't fail to catch the 'Wider' power-up!";
            infoString[25] = "Made in Sweden!";
        }

        #region LoadContent
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Paddle starts at x = 320, half of maxX, and y = 512, and receives maxX and its
            // speed.
            player = new Player(Content.Load<Texture2D>("pngs/Shuttle"), (int)maxX / 2, 512, playerWidth, playerHeight, playerSpeed, (int)maxX);
            player.playerStopWall = true;

            comboImage = Content.Load<Texture2D>("pngs/TESDT");
            
            hud = new Hud(Content.Load<Texture2D>("BG/Hud2X2"), fullScreenRect, hudpos);
            dayNightBg = Content.Load<Texture2D>("BG/daynight7");

            btnStart = Content.Load<Texture2D>("Title/btnStart");
            btnHow = Content.Load<Texture2D>("Title/btnHowTo");
            btnSelect = Content.Load<Texture2D>("Title/BtnSelect");
            btnExit = Content.Load<Texture2D>("Title/btnExit");
            btnResume = Content.Load<Texture2D>("Title/btnResume");
            btnA = Content.Load<Texture2D>("pngs/BtnA");
            buy = Content.Load<Texture2D>("Title/Buy");
            BuyScreen = Content.Load<Texture2D>("Title/BuyScreen");

            // The bars take a value when drawn: drawGameplay passes combo to progressBar and
            // multiplyer to multiplyBar.
            progressBar = new MultiBar(Content.Load<Texture2D>("Multi/ProgressOne"), progressVec);
            multiplyBar = new MultiBar(Content.Load<Texture2D>("Multi/MultiOne"), multiVec);

            ballBar = new BallBar(Content.Load<Texture2D>("BallBar/BallBar"), ballBarVec);

            bulletBar = new MultiBar(Content.Load<Texture2D>("BG/Bar"), bulletBarVec);

            titleTitle = Content.Load<Texture2D>("Title/Title");
            pausedTitle = Content.Load<Texture2D>("Title/Paused");

            darkAlpha = Content.Load<Texture2D>("Title/DarkenAlpha");

            // Three font fields share the same SpriteFont1 asset.
            spriteFont = Content.Load<SpriteFont>("SpriteFont1");
            debugtext = Content.Load<SpriteFont>("SpriteFont1");
            mainFont = Content.Load<SpriteFont>("SpriteFont1");
            scoreText = Content.Load<SpriteFont>("SpriteFont2");
            enteringFont = Content.Load<SpriteFont>("EnteringFont");

            enteringBg = Content.Load<Texture2D>("Title/Entering");
            infobox = Content.Load<Texture2D>("Title/Infobox");

            // Audiomaterial
            // Create the AudioEngine
            audioEngine = new AudioEngine(@"Content\Audio\DocoAudio.xgs");

            // Create a WaveBank that points to our wave file
            waveBank = new WaveBank(audioEngine, @"Content\Audio\Wave Bank.xwb");

            // Create a sound bank for our cues to be stored in
            soundBank = new SoundBank(audioEngine, @"Content\Audio\Sound Bank.xsb");
            #region Sound effects
            engineSound = Content.Load<SoundEffect>("Audio/BulletyTime");
            // A SoundEffectInstance can be stopped as well as played, which updateBulletTime needs
            // when bullet time ends.
            BulletTimeSound = engineSound.CreateInstance();
            #endregion

            stats = new Stats();
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        #endregion

        #region Update
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Requests a score-list load on each frame while no list exists and the gamer may go
            // online with the full game; switchMode then carries the request out.
            if (mScores == null && !Guide.IsTrialMode && mPlayer != null && mPlayer.IsSignedInToLive && mPlayer.Privileges.AllowOnlineSessions && tempGame == false)
            {
                mode = SaveLoadMode.Load;
            }

            // Runs only the current screen's update method.
            switch (gamestate)
            {
                default:
                    break;

                case "intro":
                    updateIntro(gameTime);
                    break;

                case "title":
                    updateTitle(gameTime);
                    break;

                case "info":
                    updateInfo(gameTime);
                    break;

                case "entering":
                    updateEntering(gameTime);
                    // The entering screen makes sure a score list exists before play starts, so
                    // makeEntry has a list to add to when the game ends.
                    if (mScores == null)
                    {
                        mScores = new SpynDoctor.TopScoreListContainer(1, 10);
                    }
                    break;

                case "gameplay":
                    updateGameplay(gameTime);
                    break;

                case "paus":
                    updatePaus(gameTime);
                    break;

                case "gameover":
                    updateGameover(gameTime);
                    break;

                case "joke":
                    updateJoke(gameTime);
                    break;

                case "exiting":
                    break;
            }
            if (gamestateDelay < 0)
            {
                gamestateDelay = 0;
            }

            // Storage steps are held during the intro, so no device selector appears before the
            // title screen.
            if (gamestate != "intro")
            {
                switchMode();
            }

            // Advances the day-night background one slice every 11 Updates after the first 61; at
            // 60 Updates a second a full cycle of 1023 steps takes 11253 frames, about 188
            // seconds.
            timeStepDelay--;

            if (timeStepDelay < 0)
            {
                timeStepDelay = 10;
                timeStep++;
                // Wraps to 1 before reaching 1024, keeping the offset inside the 1024 slices of
                // bgRect.
                if (timeStep == 1024)
                {
                    timeStep = 1;
                }
            }

            cloudSpeedDelay--;
            if (cloudSpeedDelay < 0)
            {
                foreach (Cloud c in cloudsList)
                {
                    c.update();
                }
                cloudSpeedDelay = 1;
            }

            // Steps the pickup selector 0, 1, 2, 3, 4, 0 and on once per Update, so the type
            // givePower picks depends on the frame in which the block breaks.
            pwrresult++;
            if (pwrresult > 4)
            {
                pwrresult = 0;
            }

            #region Den nya SVÅRIGHETSGRFADEN!
            // Difficulty tiers by cleared levels: under 10 gives 1.1, 11 to 19 gives 1.3, 21 to 39
            // gives 1.5 and over 40 gives 1.8; playerBounce multiplies both bounce speeds by it.
            if (clearedLevels < 10)
            {
                svarighetsGrad = 1.1f;     
            }
            if (clearedLevels > 10 && clearedLevels < 20)
            {
                svarighetsGrad = 1.3f;
            }
            if (clearedLevels > 20 && clearedLevels < 40)
            {
                svarighetsGrad = 1.5f;
            }
            if (clearedLevels > 40)
            {
                svarighetsGrad = 1.8f;
            }
            #endregion

            // Checked every Update so a plus-ball pickup drops as soon as the score enters one of
            // the windows.
            geExtraliv();

            // base.Update runs the registered components, including gamer services and the score
            // sync.
            base.Update(gameTime);
        }
        #endregion

        private void geExtraliv()
        {
            // Drops a plus-ball pickup at the top, half the title-safe width across, when the
            // score lies just past a threshold: for 5000 that means 5001 to 5079, and only while
            // fewer than 5 lives remain and no plus ball is pending. The 80-point width equals one
            // block hit at the top multiplier, 10 × 8.
            if (score > 5000 && score < 5080 && ballsLeft < 5 && plussBallPossible)
            {
                // Pickup type 6 is the plus ball, which updateGameplay turns into an extra life
                // when caught.
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                // Blocks further drops until the pickup is caught, missed or cleared, which sets
                // the flag back to true.
                plussBallPossible = false;
            }

            // Each later block repeats the same drop for another threshold; the shared
            // plussBallPossible flag keeps more than one plus ball from falling at a time.
            if (score > 10000 && score < 10080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 15000 && score < 15080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 20000 && score < 20080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 30000 && score < 30080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 40000 && score < 40080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 50000 && score < 50080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 60000 && score < 60080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 10000 && score < 10080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 400000 && score < 400080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 500000 && score < 500080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 600000 && score < 600080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 100000 && score < 100080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 4000000 && score < 4000080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 5000000 && score < 5000080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 700000 && score < 700080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 800000 && score < 800080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 900000 && score < 900080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 10000000 && score < 10000080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }

            if (score > 1100000 && score < 1100080 && ballsLeft < 5 && plussBallPossible)
            {
                pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(safeWidth / 2, 0, 32, 16), maxX, maxY, 6, Color.White));
                trackCue = soundBank.GetCue("GivePwr");
                trackCue.Play();
                plussBallPossible = false;
            }
        }

        #region Draw
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // A new SpriteBatch and render target are made each frame and disposed at the end, so
            // nothing drawn carries over between frames.
            SpriteBatch sbb = new SpriteBatch(GraphicsDevice);

            RenderTarget2D rt2d = new RenderTarget2D(GraphicsDevice, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);
            // The scene is drawn off-screen first and then copied to the back buffer at the same
            // size.
            GraphicsDevice.SetRenderTarget(rt2d);
            // White shows wherever drawBg draws nothing, as happens during bullet time.
            GraphicsDevice.Clear(Color.White);

            // Non-premultiplied blending matches sprites stored with straight alpha, and point
            // sampling keeps the pixel art sharp when scaled.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone);
            // The background goes first so every screen draws over it.
            drawBg(spriteBatch);
            switch (gamestate)
            {
                case "intro":
                    drawIntro(spriteBatch);
                    break;

                case "title":
                    drawTitle(spriteBatch);
                    break;

                case "info":
                    drawInfo(spriteBatch);
                    break;

                case "entering":
                    drawEntering(spriteBatch);
                    break;

                case "gameplay":
                    drawGameplay(spriteBatch);
                    break;

                // The pause screen draws the frozen game first and the darkened menu over it.
                case "paus":
                    drawGameplay(spriteBatch);
                    drawPaus(spriteBatch);
                    break;

                case "gameover":
                    drawGameover(spriteBatch);
                    break;

                case "joke":
                    joke(spriteBatch);
                    break;

                case "exiting":
                    exiting(spriteBatch);
                    break;
            }

            if (mPlayer != null)
            {
                stats.draw(spriteBatch, spriteFont, "Player: " + mPlayer, new Vector2(400, 600));
            }

            spriteBatch.End();

            // The render target is unset before being drawn, since a texture cannot be drawn while
            // it is the current target.
            GraphicsDevice.SetRenderTarget(null);

            sbb.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone);

            sbb.Draw(rt2d, new Rectangle(0, 0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), Color.White);

            sbb.End();
            // Disposed only after sbb.End, because a deferred batch draws its sprites at End.
            rt2d.Dispose();
            sbb.Dispose();

            base.Draw(gameTime);
        }
        #endregion

        private void updateBulletTime(GameTime gameTime)
        {
            /************************************
            * Uppdatera bullettime / kolla timer
            ************************************/

            if (bulletBool)
            {
                BulletTimeSound.Play();
                bullettimeResetDelay--;
                // Shots are removed on every frame of bullet time, so shooting has no effect while
                // it lasts.
                shotList.Clear();
                // Shrinks the time scale by 6% a frame down to a floor of 0.25; from the normal 4
                // the floor is reached after 45 frames (4 × 0.94^45 ≈ 0.247).
                BulletTime *= 0.94f;
                if (BulletTime < 0.25)
                {
                    BulletTime = 0.25f;
                }
                // The charge is spent while bullet time runs, so it must refill to 2 before B
                // works again.
                bulletdelay = 0f;

            }

            if (!bulletBool)
            {
                BulletTimeSound.Stop();
                // Integer division of the frame's milliseconds: a 16 ms frame gives 4, which
                // becomes the normal time scale.
                BulletTime = (gameTime.ElapsedGameTime.Milliseconds/4);

                // The charge rises by elapsed seconds; the frame that passes 2 (say 1.99 + 0.016 =
                // 2.006) is followed by one that sets exactly 2, the value updateGameplay compares
                // against.
                if (bulletdelay < 2)
                {
                    bulletdelay += (float)(gameTime.ElapsedGameTime.TotalSeconds);
                }
                else
                {
                    bulletdelay = 2f;
                }
                // More than one ball holds the charge at 0, so bullet time needs a single ball in
                // play for two seconds.
                if (ballList.Count > 1)
                {
                    bulletdelay = 0f;
                }
            }
        }

        #region Banmaterial
        //Banaktning dessa
        public void getMap()
        {
            // Loads the grid, its side length and the level number and name for activeLevel; a
            // value outside 1 to 30 leaves all four as they were. buildMap must follow to turn the
            // grid into blocks.
            switch (activeLevel)
            {
                case 1:
                    // buildMap reads maplength × maplength cells of map, so the grid each MapClass
                    // method returns must be at least that large.
                    maplength = 11;
                    map = mapClass.e01();
                    levelString = "1";
                    levelNameString = "Entrance";
                    break;

                #region Series I
                case 2:
                    maplength = 18;
                    map = mapClass.e02();
                    levelString = "2";
                    levelNameString = "Faster";
                    break;

                case 3:
                    maplength = 12;
                    map = mapClass.e03();
                    levelString = "3";
                    levelNameString = "The Fly";
                    break;

                case 4:
                    maplength = 14;
                    map = mapClass.e04();
                    levelString = "4";
                    levelNameString = "Elle";
                    break;

                case 5:
                    maplength = 13;
                    map = mapClass.e05();
                    levelString = "5";
                    levelNameString = "Ill";
                    break;

                case 6:
                    maplength = 11;
                    map = mapClass.e06();
                    levelString = "6";
                    levelNameString = "Extrance";
                    break;

                case 7:
                    maplength = 15;
                    map = mapClass.e07();
                    levelString = "7";
                    levelNameString = "Hear no Evil";
                    break;

                case 8:
                    maplength = 15;
                    map = mapClass.e08();
                    levelString = "8";
                    levelNameString = "Speak no Evil";
                    break;

                case 9:
                    maplength = 15;
                    map = mapClass.e09();
                    levelString = "9";
                    levelNameString = "See no Evil";
                    break;

                case 10:
                    maplength = 18;
                    map = mapClass.e10();
                    levelString = "10";
                    levelNameString = "Red Sea";
                    break;

                case 11:
                    maplength = 15;
                    map = mapClass.e11();
                    levelString = "11";
                    levelNameString = "Packboy";
                    break;

                case 12:
                    maplength = 20;
                    map = mapClass.e12();
                    levelString = "12";
                    levelNameString = "Meggahead!";
                    break;

                case 13:
                    maplength = 13;
                    map = mapClass.e13();
                    levelString = "13";
                    levelNameString = "Peace";
                    break;

                case 14:
                    maplength = 15;
                    map = mapClass.e14();
                    levelString = "14";
                    levelNameString = "Stinger";
                    break;

                case 15:
                    maplength = 12;
                    map = mapClass.e15();
                    levelString = "15";
                    levelNameString = "jinjang";
                    break;

                case 16:
                    maplength = 16;
                    map = mapClass.e16();
                    levelString = "16";
                    levelNameString = "Grey Alien";
                    break;

                case 17:
                    maplength = 14;
                    map = mapClass.e17();
                    levelString = "17";
                    levelNameString = "Northen Alien";
                    break;

                case 18:
                    maplength = 18;
                    map = mapClass.e18();
                    levelString = "18";
                    levelNameString = "Cephalopod Alien";
                    break;

                case 19:
                    maplength = 16;
                    map = mapClass.e19();
                    levelString = "19";
                    levelNameString = "DOPEFISH";
                    break;

                case 20:
                    maplength = 18;
                    map = mapClass.e20();
                    levelString = "20";
                    levelNameString = "Glad flag";
                    break;
                case 21:
                    maplength = 16;
                    map = mapClass.e21();
                    levelString = "21";
                    levelNameString = "Crabcore";
                    break;

                case 22:
                    maplength = 17;
                    map = mapClass.e22();
                    levelString = "22";
                    levelNameString = "Transistor";
                    break;

                case 23:
                    maplength = 18;
                    map = mapClass.e23();
                    levelString = "23";
                    levelNameString = "Coccinellidae";
                    break;

                case 24:
                    maplength = 17;
                    map = mapClass.e24();
                    levelString = "24";
                    levelNameString = "Bloodshot";
                    break;

                case 25:
                    maplength = 19;
                    map = mapClass.e25();
                    levelString = "25";
                    levelNameString = "The Void";
                    break;

                case 26:
                    maplength = 23;
                    map = mapClass.e26();
                    levelString = "26";
                    levelNameString = "Widdow";
                    break;

                case 27:
                    maplength = 18;
                    map = mapClass.e27();
                    levelString = "27";
                    levelNameString = "Aah, Day :)";
                    break;

                case 28:
                    maplength = 18;
                    map = mapClass.e28();
                    levelString = "28";
                    levelNameString = "Oh, Night :/";
                    break;

                case 29:
                    maplength = 17;
                    map = mapClass.e29();
                    levelString = "29";
                    levelNameString = "X";
                    break;

                case 30:
                    maplength = 21;
                    map = mapClass.e30();
                    levelString = "30";
                    levelNameString = "The Vault";
                    break;
                #endregion
            }
        }

        //Metod för att bygga banan
        public void buildMap()
        {
            // Clearing first means that building the same level twice, as the title and entering
            // screens both do, still leaves a single set of blocks.
            blockList.Clear();
            // Left edge that centres the grid on maxX: each column is 32 pixels wide, so half the
            // width is maplength × 16; for maplength 11, startPos = 320 − 176 = 144, and with
            // offset the grid spans x = 176 to 528.
            float startPos = (maxX / 2) - (maplength * 16); //maplength *32/4

            // Outer loop is the column index y and inner the row index x; cell map[x, y] becomes a
            // 32 by 16 block at x = offset + startPos + 32y, y = offset + 16x, so map[2, 3] at
            // maplength 11 lands at (272, 64).
            for (int y = 0; y < maplength; y++)
            {
                for (int x = 0; x < maplength; x++)
                {
                    // Codes 1 to 8 are eight brick textures with a false final flag; a cell
                    // holding any value outside 1 to 36, such as 0, stays empty.
                    if (map[x, y] == 1)
                    {
                        // Codes 1, 9 and 17 pass the title-safe width and height as bounds where
                        // every other code passes maxX and maxY.
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/RedBrick2"),
                            new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16),safeWidth,safeHeight, 0,true, false));
                    }
                    if (map[x, y] == 2)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/YellowBrick"),
                            new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 3)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/GreenBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 4)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/TurkosBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 5)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/BlueBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 6)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/PinkBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 7)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/SwedishBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 8)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/RedBullBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 9)
                    {
                        // Codes 9 to 16 repeat the textures of 1 to 8 with the final flag true.
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/RedBrick2"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), safeWidth, safeHeight, 0, true, true));
                    }
                    if (map[x, y] == 10)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/YellowBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 11)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/GreenBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 12)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/TurkosBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 13)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/BlueBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 14)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/PinkBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 15)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/SwedishBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 16)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/RedBullBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 17)
                    {
                        // Codes 17 to 24 repeat the textures again with the final flag true and 4
                        // or 6 in place of 0 in the argument before it.
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/RedBrick2"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), safeWidth, safeHeight, 4, true, true));
                    }
                    if (map[x, y] == 18)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/YellowBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 4, true, true));
                    }
                    if (map[x, y] == 19)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/GreenBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 4, true, true));
                    }
                    if (map[x, y] == 20)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/TurkosBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 4, true, true));
                    }
                    if (map[x, y] == 21)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/BlueBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 6, true, true));
                    }
                    if (map[x, y] == 22)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/PinkBrick"),
                            new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 6, true, true));
                    }
                    if (map[x, y] == 23)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/SwedishBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 4, true, true));
                    }
                    if (map[x, y] == 24)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/RedBullBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 6, true, true));
                    }
                    if (map[x, y] == 25)
                    {
                        // Codes 25 to 28 add white, black and two GB bricks with the final flag
                        // false; codes 29 to 32 use the same textures with it true.
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/WhiteBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 26)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/BlackBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 27)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/GBBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 28)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/GBBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 29)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/WhiteBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 30)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/BlackBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 31)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/GBBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 32)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/GBBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if (map[x, y] == 33)
                    {
                        // Codes 33 and 34, and likewise 35 and 36, pair one texture with the final
                        // flag false and then true.
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/SkinBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if (map[x, y] == 34)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/SkinBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                    if(map[x, y] == 35)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/XGreenBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, false));
                    }
                    if(map[x, y] == 36)
                    {
                        blockList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/XGreenBrick"), new Rectangle(offset + (int)startPos + 32 * y, offset + 16 * x, 32, 16), maxX, maxY, 0, true, true));
                    }
                }
            }
        }
        #endregion

        private void playerBounce(int ii)
        {
            // Sets a ball's speed from where it met the paddle: relX is the ball's left edge
            // measured from the paddle's left edge, relY its top measured from the paddle's top.
            float relX = (ballList[ii].position.X - player.playerX);
            float relY = ballList[ii].position.Y - player.playerY;
            float offsetX = .5f; float offsetY = .5f;
            float playerXdiv, playerYdiv;

            // For the 64-pixel paddle, relX / 48 − 0.5 is 0 when the ball's left edge is 24 pixels
            // in, centring it, so it leaves straight up; relX 0 and 48 give −0.5 and +0.5. The
            // 128-pixel paddle divides by 112 instead, centring at 56.
            if (player.playerWidth == 64) { playerXdiv = relX / 48 - offsetX; playerYdiv = relY / 16 - offsetY; }
            else { playerXdiv = relX / 112 - offsetX; playerYdiv = relY / 16 - offsetY; }
            // Worked case at svarighetsGrad 1.1: relX 0 gives x speed 1.1 × −0.5 × 1.8 = −0.99;
            // after a top hit the ball sits 17 above the paddle, so relY −17 gives 1.1 × (−17 / 16
            // − 0.5) × 0.55 ≈ −0.95, moving up.
            ballList[ii].ballXSpeed = svarighetsGrad * playerXdiv * 1.8f;
            ballList[ii].ballYSpeed = svarighetsGrad * playerYdiv * .55f;

            // Any paddle hit ends bullet time, and starting it again needs a full charge.
            bulletBool = false;

            if (oldMulti)
            {
                combo = 0;
                totalCombo = 0;
                if (multiplyer != 0) { multiplyer--; }
            }
            else if (ballList.Count > 1)
            {
                combo = combo + 1;
            }
            else
            {
                combo = combo + 1;
            }
            trackCue = soundBank.GetCue("PlayerHit");
            trackCue.Play();
        }

        public uint rectBlock(Rectangle strongRect, Rectangle weakRect, uint tolerance, int overlap)
        {
            // Classifies a contact by its overlap: 0 when both overlap sides are within tolerance,
            // otherwise a code for where weakRect lies relative to strongRect.
            Rectangle result = intersect(strongRect, weakRect);

            // For example, with tolerance 2 an overlap of 2 by 1 counts as no contact and returns
            // 0.
            if ((result.Width <= (int)tolerance) && (result.Height <= (int)tolerance))
            {
                return 0;
            }
            // A wider-than-tall overlap means the rectangles met top to bottom, giving 2 when
            // weakRect is above strongRect and 8 otherwise; a taller or square overlap means they
            // met side by side, giving 6 when weakRect is left of strongRect and 4 otherwise.
            if (result.Width > result.Height)
            {
                if (weakRect.Y < strongRect.Y)
                {
                    weakRect.Y -= (result.Height - overlap);
                    return 2;
                }
                else
                {
                    weakRect.Y += (result.Height - overlap);
                    return 8;
                }
            }
            else
            {
                if (weakRect.X < strongRect.X)
                {
                    weakRect.X -= (result.Width - overlap);
                    return 6;
                }
                else
                {
                    weakRect.X += (result.Width - overlap);
                    return 4;
                }
            }
        }

        internal Rectangle intersect(Rectangle lhs, Rectangle rhs)
        {
            // Computes the overlap as the band between the larger left and top and the smaller
            // right and bottom; for example (0, 0, 16, 16) and (10, 12, 32, 16) overlap in a 6 by
            // 4 rectangle at (10, 12).
            var lhsLeft = lhs.Location.X;
            var rhsLeft = rhs.Location.X;
            var lhsTop = lhs.Location.Y;
            var rhsTop = rhs.Location.Y;
            var lhsRight = lhs.Right;
            var rhsRight = rhs.Right;
            var lhsBottom = lhs.Bottom;
            var rhsBottom = rhs.Bottom;

            // MathHelper.Max and Min work on floats, hence the casts back to int further down.
            var iLeft = MathHelper.Max(lhsLeft, rhsLeft);
            var iTop = MathHelper.Max(lhsTop, rhsTop);
            var iRight = MathHelper.Min(lhsRight, rhsRight);
            var iBottom = MathHelper.Min(lhsBottom, rhsBottom);

            var iLocation = new Point((int)iLeft, (int)iTop);
            // A negative span means no overlap and becomes a width or height of 0, so separate
            // rectangles give an empty result rather than negative sizes.
            var iWidth = iRight > iLeft ? iRight - iLeft : 0.0f;
            var iHeight = iBottom > iTop ? iBottom - iTop : 0.0f;

            return new Rectangle(iLocation.X, iLocation.Y, (int)(iWidth), (int)(iHeight));
        }
        //blockHit
        private void blockHit()
        {
            // Tests every ball against every block: it moves the ball out and reverses it, damages
            // or removes the block, and adds score for each contact.
            foreach (Ball j in ballList)
            {
                // playWall is cleared at the end of this ball's pass, so each time it is set it
                // plays one wall sound.
                if (j.playWall)
                {
                    playWallHit();
                }

                for (int i = 0; i < blockList.Count; i++)
                {
                    tempBallRect = new Rectangle((int)j.position.X, (int)j.position.Y, 16, 16);
                    tempBlockRect = new Rectangle((int)blockList[i].position.X, (int)blockList[i].position.Y, 32, 16);

                    Rectangle ballTopLeft = new Rectangle(
                        (int)j.position.X, (int)j.position.Y,
                        1, 1);

                    // ballTopLeft is the ball's own top-left pixel and always lies inside
                    // tempBallRect, so this reduces to the ball touching the block.
                    if (tempBallRect.Intersects(tempBlockRect) && ballTopLeft.Intersects(tempBallRect))
                    {
                        // The ball is passed as strongRect, so the code tells where the block
                        // lies: 2 above the ball, 8 below, 6 to the left and 4 to the right.
                        uint bounceDir = rectBlock(tempBallRect, tempBlockRect, 2, 1);

                        // A steel ball skips the bounce and keeps its course through the blocks.
                        if (!steelBool)
                        {
                            switch (bounceDir)
                            {
                                // The ball is placed just outside the block before its direction
                                // flips, so the next frame does not meet the same block: 19 is the
                                // 16-pixel ball plus 3 when placed above or left of the block, and
                                // 19 and 35 are the block's 16-pixel height and 32-pixel width
                                // plus 3 when placed below or right.
                                case 8:
                                    j.position.Y = blockList[i].position.Y - 19;
                                    j.invertY();
                                    break;
                                case 2:
                                    j.position.Y = blockList[i].position.Y + 19;
                                    j.invertY();
                                    break;
                                case 4:
                                    j.position.X = blockList[i].position.X - 19;
                                    j.invertX();
                                    break;
                                case 6:
                                    j.position.X = blockList[i].position.X + 35;
                                    j.invertX();
                                    break;
                            }
                        }

                        // Blocks that are not destructible still bounce the ball and score below,
                        // but are never removed.
                        if (blockList[i].destructible)
                        {
                            // A two-hit block loses its flag on the first hit and is removed on
                            // the next.
                            if (blockList[i].twoHits)
                            {
                                blockList[i].twoHits = false;
                                if (oldMulti)
                                {
                                    combo++;
                                    totalCombo++;
                                }
                                bulletBool = false;

                                if (!steelBool)
                                {
                                    trackCue = soundBank.GetCue("TwoBlockHit");
                                    trackCue.Play();
                                }
                            }
                            else
                            {
                                if (!steelBool)
                                {
                                    // Only a normal ball can release a pickup; breaks made by the
                                    // steel ball release none.
                                    givePower((int)blockList[i].position.X, (int)blockList[i].position.Y);
                                    trackCue = soundBank.GetCue("BlockHit");
                                    trackCue.Play();
                                }
                                if (steelBool)
                                {
                                    trackCue = soundBank.GetCue("GoldBallHit");
                                    trackCue.Play();
                                }

                                blockList.RemoveAt(i);
                                if (oldMulti)
                                {
                                    combo++;
                                    totalCombo++;
                                }
                                bulletBool = false;
                            }
                        }

                        // Scored on every contact, breaking or not: 10 × multiplyer, for example
                        // 30 at multiplier 3, or a flat 10 at multiplier 0.
                        if (multiplyer != 0)
                        {
                            score += (10 * multiplyer);
                        }
                        else
                        {
                            score += 10;
                        }
                    }
                }
                j.playWall = false;
            }
        }

        private void updateBar()
        {
            // Each full combo of 8 becomes one multiplier step and restarts combo at 0, for
            // example combo 8 at multiplier 2 becomes combo 0 at 3; at multiplier 8 combo is held
            // at 8 so its bar stays full.
            if (combo >= 8) { if (multiplyer != 8) { combo = 0; multiplyer++; } else { combo = 8; } }

            if (multiplyer >= 8) { multiplyer = 8; }
        }

        private void givePower(int x, int y)
        {
            // At most 2 pickups fall at once; a break while 2 are falling releases nothing.
            if (pwrList.Count < 2)
            {
                Random rndNum = new Random();
                // Next(0, 8) returns 0 to 7, and only 3 to 7 drop something, a 5 in 8 chance.
                int rndResult = rndNum.Next(0, 8);

                if (rndResult > 2)
                {
                    // pwrresult picks the type: 0 shield (only while no shield pieces remain), 1
                    // gun (only below 50 shells), 2 steel ball, 3 multiball, 4 wider paddle; the
                    // number passed to PWR is the pwrType that updateGameplay switches on when it
                    // is caught.
                    if (pwrresult == 0 && shieldList.Count == 0)
                    {
                        pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/ShieldlBrick"), new Rectangle(x, y, 32, 16), maxX, maxY, 1, Color.White));
                        trackCue = soundBank.GetCue("GivePwr");
                        trackCue.Play();
                    }

                    if (pwrresult == 1 && shells < 50)
                    {
                        pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/BulletBrick2"), new Rectangle(x, y, 32, 16), maxX, maxY, 2, Color.White));
                        trackCue = soundBank.GetCue("GivePwr");
                        trackCue.Play();
                    }

                    if (pwrresult == 2)
                    {
                        pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/SteelBallBrick"), new Rectangle(x, y, 32, 16), maxX, maxY, 3, Color.White));
                        trackCue = soundBank.GetCue("GivePwr");
                        trackCue.Play();
                    }

                    if (pwrresult == 3)
                    {
                        pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/MultiballBrick"), new Rectangle(x, y, 32, 16), maxX, maxY, 4, Color.White));
                        trackCue = soundBank.GetCue("GivePwr");
                        trackCue.Play();
                    }

                    if (pwrresult == 4)
                    {
                        pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/WiderBrick"), new Rectangle(x, y, 32, 16), maxX, maxY, 5, Color.White));
                        trackCue = soundBank.GetCue("GivePwr");
                        trackCue.Play();
                    }
                    if (pwrresult == 5)
                    {
                        pwrList.Add(new PWR(Content.Load<Texture2D>("pngs/PlussBalllBrick"), new Rectangle(x, y, 32, 16), maxX, maxY, 6, Color.White));
                        trackCue = soundBank.GetCue("GivePwr");
                        trackCue.Play();
                    }
                }
            }
        }

        private void shield()
        {
            // Builds a row of 8 pieces, each 76 pixels wide, spanning x = 32 to 640 at 48 pixels
            // below the paddle's top; shieldOn blocks a second row until updateGameplay finds the
            // list empty.
            if (!shieldOn)
            {
                for (int i = 0; i < 8; i++)
                {
                    shieldList.Add(new SoftBlock(Content.Load<Texture2D>("pngs/Shield"),
                            new Rectangle(
                            offset + (76 * i),
                            (int)player.playerY + 48, 76,
                            16), safeWidth, safeHeight, 0, true, false));
                }
                shieldOn = true;
            }
        }

        private void gun()
        {
            // givePower offers shells only below 50, so adding 10 can take the count up to 59.
            shells += 10;
        }

        private void steelBall()
        {
            // 360 frames of steel ball; updateGameplay counts this down once per ball per frame,
            // so with two balls it ends after 180 frames.
            steelBool = true;
            steelDelay = 360;
        }

        private void multiBall()
        {
            // Needs a ball to copy: the new ball starts 16 pixels right of the first ball with
            // that ball's speeds divided by 0.75, so an x speed of 0.99 becomes 1.32.
            Random leftOrRightChance = new Random();
            if (ballList.Count > 0)
            {
                int leftOrRightChanceResult = leftOrRightChance.Next(0, 1);

                ballList.Add(new Ball(Content.Load<Texture2D>("pngs/Ball"),
                   new Vector2((ballList[0].position.X + 16), ballList[0].position.Y),
                   new Rectangle(0, 0, 16, 16), maxX, maxY,
                   leftOrRightChanceResult, ballList[0].ballXSpeed / 0.75f, ballList[0].ballYSpeed / 0.75f));
            }
        }

        private void shoot()
        {
            // Fires only with a ball in play, the cooldown at 0 and shells left; X and the right
            // trigger can both call this in one frame, and the 8-frame cooldown set by the first
            // call stops the second.
            if (ballList.Count > 0 && shotCoolDown == 0 && shells > 0)
            {
                // Shots alternate between the paddle's left edge and its right edge minus the
                // 8-pixel shot width.
                if (leftRight)
                {
                    shotList.Add(new ShotBullet(Content.Load<Texture2D>("pngs/Bullet"), new Rectangle((int)player.playerX, (int)player.playerY, 8, 16), maxX, maxY));
                    shotCoolDown = 8;
                    shells--;
                    leftRight = false;
                }
                else
                {
                    shotList.Add(new ShotBullet(Content.Load<Texture2D>("pngs/Bullet"), new Rectangle((int)player.playerX + player.playerWidth - 8, (int)player.playerY, 8, 16), maxX, maxY));
                    shotCoolDown = 8;
                    shells--;
                    leftRight = true;
                }
                
                trackCue = soundBank.GetCue("Shot");
                trackCue.Play();
            }
        }

        private void firstBall()
        {
            running = true;
        }

        /// <summary>
        /// Set on each gameplay frame: true when at most one ball is in play, so losing that ball
        /// costs a life.
        /// </summary>
        bool sistaBollen = false;
        bool running = false;

        private void initNewBall()
        {
            // Launches a ball only when none is in play, 16 pixels in from the paddle's left edge
            // at y = 491, so the 16-pixel ball ends 5 pixels above the paddle at 512, with speeds
            // of 0.5 and 0.5.
            startklar = false;
            if (ballList.Count == 0)
            {
                ballList.Add(new Ball(Content.Load<Texture2D>("pngs/Ball"), new Vector2(player.playerX + 16, 491), new Rectangle(0, 0, 16, 16), maxX, maxY, 1, 0.5f, 0.5f));
                buttonAisVisible = false;
            }
        }

        private void resetAll()
        {
            // Returns the game to a fresh start at level 1 with 5 lives and score 0; it loads the
            // level 1 grid and names directly and leaves building the blocks to the title screen's
            // start button.
            score = 0;
            combo = 0;
            multiplyer = 0;
            ballsLeft = 5;
            shells = 0;
            buttonAisVisible = true;
            blockList.Clear();
            shieldList.Clear();
            shotList.Clear();
            steelBool = false;
            player.playerWidth = 64;
            activeLevel = 1;

            map = mapClass.e01();
            levelNameString = "Entrance";
            levelString = "1";

            clearedLevels = 0;
        }

        private void resetPups()
        {
            // Ends every timed or pending pickup effect: drops falling pickups, restores the
            // 64-pixel paddle, ends the steel ball and allows a plus-ball drop again.
            pwrList.Clear();
            player.playerWidth = 64;
            steelBool = false;
            plussBallPossible = true;
        }

        private void resetBalls()
        {
            // Removes all balls and arms a new launch with the A prompt showing.
            ballList.Clear();
            pressA();
        }

        private void pressA()
        {
            // Arms the launch, so initNewBall acts on the next A press.
            buttonAisVisible = true;
            startklar = true;
        }

        private void updateIntro(GameTime gametime)
        {

        }

        /// <summary>
        /// Text under the intro picture; drawIntro replaces it with a prompt once the intro has run
        /// its course.
        /// </summary>
        string introstring = "For 'Matte' & 'Patte'";
        /// <summary>
        /// Frames counted after gamestateDelay has run out before the intro starts accepting Start.
        /// </summary>
        int introdelay = 100;
        private void drawIntro(SpriteBatch spriteBatch)
        {
            // The intro's timing and input live here in the draw method, since updateIntro does
            // nothing; its counters therefore advance once per Draw call.
            Vector2 measuredIntroString = enteringFont.MeasureString(introstring);

            // The intro texture is requested on every draw; the content manager hands back the
            // already loaded asset after the first request.
            Screens introScreen = new Screens(Content.Load<Texture2D>("pngs/Screens/IntroScreen"), Vector2.Zero);
            introScreen.draw(spriteBatch);
            
            spriteBatch.DrawString(enteringFont, introstring, new Vector2((graphics.PreferredBackBufferWidth / 2) - (measuredIntroString.X / 2), (graphics.PreferredBackBufferHeight / 2)),Color.White);
            
            // After 50 frames gamestateDelay falls below 1, then introdelay counts 101 more frames
            // before the prompt appears; from then on gamestateDelay is reloaded with 20 at each
            // check, so the pads are read once every 20 frames.
            gamestateDelay--;
            if (gamestateDelay < 1)
            {
                introdelay--;
                if (introdelay < 0)
                {
                    gamestateDelay = gamestateDelayTime;
                    introstring = "press start";
                    // Pads One to Four are checked in order, and the last one holding Start
                    // becomes playerIndex.
                    GamePadState gpState = GamePad.GetState(PlayerIndex.One);
                    if (gpState.Buttons.Start == ButtonState.Pressed)
                    {
                        playerIndex = PlayerIndex.One;
                        gamestate = "title";
                    }
                    GamePadState gpState2 = GamePad.GetState(PlayerIndex.Two);
                    if (gpState2.Buttons.Start == ButtonState.Pressed)
                    {
                        playerIndex = PlayerIndex.Two;
                        gamestate = "title";
                    }
                    GamePadState gpState3 = GamePad.GetState(PlayerIndex.Three);
                    if (gpState3.Buttons.Start == ButtonState.Pressed)
                    {
                        playerIndex = PlayerIndex.Three;
                        gamestate = "title";
                    }

                    GamePadState gpState4 = GamePad.GetState(PlayerIndex.Four);
                    if (gpState4.Buttons.Start == ButtonState.Pressed)
                    {
                        playerIndex = PlayerIndex.Four;
                        gamestate = "title";
                    }
                }
            }

                // Keyboard G skips straight to the title at any point of the intro, without
                // setting playerIndex.
                KeyboardState ks = Keyboard.GetState();
                if (ks.IsKeyDown(Keys.G))
                {
                    gamestate = "title";
                }
        }

        private void updateTitle(GameTime gametime)
        {
            // Menu input waits out gamestateDelay so the Start that left the intro does not also
            // pick a menu item.
            gamestateDelay--;
            if (gamestateDelay < 1)
            {
                GamePadState gpState = GamePad.GetState(playerIndex);

                if (gpState.Buttons.Back == ButtonState.Pressed)
                {
                    exit();
                }

                if (gpState.Buttons.A == ButtonState.Pressed ||
                    gpState.Buttons.Start == ButtonState.Pressed)
                {
                    // Item 1 starts a game at selectedLevel, item 2 opens the info screen and item
                    // 3 asks whether to exit.
                    switch (titleButtons)
                    {
                        case 1:
                            activeLevel = selectedLevel;
                            // newRand picks the tip for the entering screen before it shows.
                            newRand();
                            gamestate = "entering";
                            gamestateDelay = gamestateDelayTime;
                            buttonAisVisible = true;
                            getMap();
                            // getMap and then buildMap load the chosen level, so the entering
                            // screen can show its number and name.
                            buildMap();
                            trackCue = soundBank.GetCue("MenuSound03");
                            trackCue.Play();
                            break;
                        case 2:
                            gamestate = "info";
                            gamestateDelay = gamestateDelayTime;
                            trackCue = soundBank.GetCue("MenuSound03");
                            trackCue.Play();
                            break;
                        case 3:
                            exit();
                            trackCue = soundBank.GetCue("MenuSound03");
                            trackCue.Play();
                            break;
                    }
                }

                btnDelay--;
                if (btnDelay < 1)
                {                  

                    // The stick must be fully deflected, exactly −1 or 1, to move the selection;
                    // the D-pad works as well. Down moves to the next item.
                    if (gpState.ThumbSticks.Left.Y == -1 || gpState.DPad.Down == ButtonState.Pressed)
                    {
                        titleButtons++; btnDelay = 10;
                        trackCue = soundBank.GetCue("MenuSound01");
                        trackCue.Play();                    
                    }
                    else if (gpState.ThumbSticks.Left.Y == 1 || gpState.DPad.Up == ButtonState.Pressed)
                    {
                        titleButtons--; btnDelay = 10;
                        trackCue = soundBank.GetCue("MenuSound02");
                        trackCue.Play();
                    }
                    else
                    {
                        titleButtons = 0 + titleButtons;
                    }

                    // Wraps both ways within 1 to 3, so moving down from Exit returns to Start.
                    if (titleButtons > 3)
                    {
                        titleButtons = 1;
                    }
                    else if (titleButtons < 1)
                    {
                        titleButtons = 3;
                    }

                    // Level choice is offered only in the full game, so in the trial selectedLevel
                    // stays at its starting value of 1.
                    if (!Guide.IsTrialMode)
                    {
                        if (gpState.ThumbSticks.Left.X == -1 || gpState.DPad.Left == ButtonState.Pressed)
                        {
                            selectedLevel = selectedLevel - 1;
                            btnDelay = 10;
                            trackCue = soundBank.GetCue("MenuSound01");
                            trackCue.Play();
                        }
                        else
                        {
                            if (gpState.ThumbSticks.Left.X == 1 || gpState.DPad.Right == ButtonState.Pressed)
                            {
                                selectedLevel = selectedLevel + 1;
                                btnDelay = 10;
                                trackCue = soundBank.GetCue("MenuSound02");
                                trackCue.Play();
                            }
                        }
                    }

                    if (selectedLevel > 30) { selectedLevel = 1; }
                    if (selectedLevel < 1) { selectedLevel = 30; }
                }
            }
        }

        private void drawTitle(SpriteBatch spriteBatch)
        {
            // The selected button is drawn white and the others grey.
            switch (titleButtons)
            {
                case 1:
                    spriteBatch.Draw(btnStart, vecBtnStart, Color.White);
                    spriteBatch.Draw(btnHow, vecBtnHow, Color.Gray);
                    spriteBatch.Draw(btnExit, vecBtnExit, Color.Gray);
                    break;
                case 2:
                    spriteBatch.Draw(btnStart, vecBtnStart, Color.Gray);
                    spriteBatch.Draw(btnHow, vecBtnHow, Color.White);
                    spriteBatch.Draw(btnExit, vecBtnExit, Color.Gray);
                    break;
                case 3:
                    spriteBatch.Draw(btnStart, vecBtnStart, Color.Gray);
                    spriteBatch.Draw(btnHow, vecBtnHow, Color.Gray);
                    spriteBatch.Draw(btnExit, vecBtnExit, Color.White);
                    break;
            }
            spriteBatch.Draw(titleTitle, vecTitle, Color.White);

            // Trial mode shows the buy icon in place of the level selector.
            if (Guide.IsTrialMode)
            {
                showBuy(spriteBatch, 220, 400);
            }
            else
            {
                spriteBatch.Draw(btnSelect, vecBtnSelect, Color.White);
                // The level number is drawn 180 pixels right of the selector button's left edge.
                spriteBatch.DrawString(enteringFont, selectedLevel.ToString(), new Vector2(vecBtnSelect.X + 180, vecBtnSelect.Y + 8), Color.White);
            }
        }

        private void updateInfo(GameTime gametime)
        {
            // Returns to the title on A once the lockout has passed.
            gamestateDelay--;

            if (gamestateDelay < 1)
            {
                GamePadState gpState = GamePad.GetState(playerIndex);

                if (gpState.Buttons.A == ButtonState.Pressed)
                {
                    gamestate = "title";
                    gamestateDelay = gamestateDelayTime;
                    trackCue = soundBank.GetCue("MenuSound02");
                    trackCue.Play();
                }
            }
        }

        private void drawInfo(SpriteBatch spriteBatch)
        {
            Screens infoScreen = new Screens(Content.Load<Texture2D>("pngs/Screens/InfoScreen"), Vector2.Zero);
            infoScreen.draw(spriteBatch);
        }

        private void updateEntering(GameTime gameTime)
        {
            // gamestateDelay equals its reload value only on the first frame after switching here,
            // before it is counted down, so the stage sound plays once.
            if (gamestateDelay == gamestateDelayTime)
            {
                trackCue = soundBank.GetCue("StageStart");
                trackCue.Play();
            }
            
            gamestateDelay--;
            if (gamestateDelay < 1)
            {
                // Keyboard A and pad A both start play, and the map is rebuilt on the way in.
                if(Keyboard.GetState().IsKeyDown(Keys.A))
                {
                    gamestate = "gameplay";
                    gamestateDelay = gamestateDelayTime;
                    buttonAisVisible = true;
                    buildMap();
                    
                    trackCue = soundBank.GetCue("MenuSound02");
                    trackCue.Play();
                }
                if (GamePad.GetState(playerIndex).Buttons.A == ButtonState.Pressed)
                {
                    gamestate = "gameplay";
                    gamestateDelay = gamestateDelayTime;
                    buttonAisVisible = true;
                    buildMap();
                    trackCue = soundBank.GetCue("MenuSound02");
                    trackCue.Play();
                }
            }
        }

        private void drawEntering(SpriteBatch spriteBatch)
        {
            // The level number and name are centred by subtracting half their measured width from
            // the screen centre at x = 400.
            Vector2 levelMeasure = enteringFont.MeasureString(levelString);
            Vector2 levelNameMeasure = enteringFont.MeasureString(levelNameString);
            spriteBatch.Draw(enteringBg, fullScreenRect, Color.White);
            spriteBatch.Draw(infobox, new Rectangle(160, 420, 500, 75), Color.White);
            // The try lets the screen draw without the tip if DrawString throws, as it does for a
            // character the font lacks.
            try {
                spriteBatch.DrawString(spriteFont, infoString[infoRand], new Vector2(166, 426), Color.White);
            }
            catch { }
            spriteBatch.DrawString(enteringFont, levelString, new Vector2((graphics.PreferredBackBufferWidth / 2) - (levelMeasure.X / 2), 205), Color.White);
            spriteBatch.DrawString(enteringFont, levelNameString, new Vector2((graphics.PreferredBackBufferWidth / 2) - (levelNameMeasure.X / 2), 235), Color.White);
        }

        private void updateGameplay(GameTime gameTime)
        {
            // An open Guide, the system overlay, moves play to the pause screen.
            if (Guide.IsVisible)
            {
                gamestate = "paus";
            }

            gamestateDelay--;
            if (gamestateDelay < 1)
            {
                GamePadState gpState = GamePad.GetState(playerIndex);

                if (gpState.Buttons.Start == ButtonState.Pressed)
                {
                    gamestate = "paus";
                    gamestateDelay = gamestateDelayTime;
                    trackCue = soundBank.GetCue("Pause");
                    trackCue.Play();
                }

                // Gameplay input is read only from a connected pad.
                if (gpState.IsConnected)
                {
                    if (gpState.Buttons.A == ButtonState.Pressed)
                    {
                        // startklar allows one launch per armed state.
                        if (startklar == true)
                        {
                            initNewBall();
                            startklar = false;
                        }
                    }

                    // Bullet time starts only with a single ball and a full charge, bulletdelay
                    // exactly 2, and lasts while B is held.
                    if (gpState.Buttons.B == ButtonState.Pressed && ballList.Count == 1 && bulletdelay == 2f)
                    {
                        bulletBool = true;
                    }
                    if (gpState.Buttons.B == ButtonState.Released)
                    {
                        bulletBool = false;
                    }

                    // Y and the left trigger both double the paddle speed; the trigger is checked
                    // after the Y-release line has set 1, so holding the trigger alone still gives
                    // 2.
                    if (gpState.Buttons.Y == ButtonState.Pressed)
                    {
                        player.Faster = 2;
                    }
                    if (gpState.Buttons.Y == ButtonState.Released)
                    {
                        player.Faster = 1;
                    }

                    if (gpState.Buttons.X == ButtonState.Pressed)
                    {
                        shoot();
                    }

                    // Dead zone of 0.5: the stick moves the paddle only beyond it, stops it at
                    // exactly 0, and between those keeps the previous direction.
                    if (gpState.ThumbSticks.Left.X < -0.5f)
                    {
                        player.moveLeft = true; player.moveRight = false;
                    }
                    if (gpState.ThumbSticks.Left.X > 0.5f)
                    {
                        player.moveRight = true; player.moveLeft = false;
                    }
                    if (gpState.ThumbSticks.Left.X == 0)
                    {
                        player.moveLeft = false; player.moveRight = false;
                    }
                    if (gpState.Triggers.Right > 0.5f)
                    {
                        shoot();
                    }
                    if (gpState.Triggers.Left > 0.5f)
                    {
                        player.Faster = 2;
                    }
                }

                if (shotCoolDown > 0)
                {
                    shotCoolDown--;
                }

                // Moves each ball by the current time scale and then checks every ball against the
                // paddle.
                for (int i = 0; i < ballList.Count; i++)
                {
                    ballList[i].update(BulletTime);

                    for (int o = 0; o < ballList.Count; o++)
                    {
                        // The ball is strongRect here, so the code tells where the paddle lies: 8
                        // below the ball, 2 above, 4 to its right, 6 to its left; each case moves
                        // the ball clear of the paddle before playerBounce sets its new speed.
                        if (player.rect.Intersects(ballList[o].rectangle))
                        {
                            uint bounceDir = rectBlock(ballList[o].rectangle, player.rect, 0, 0);

                            switch (bounceDir)
                            {
                                case 8: //Studsa upp
                                    // 17 places the 16-pixel ball one pixel above the paddle's
                                    // top.
                                    ballList[o].position.Y = (player.playerY - 17);
                                    ballList[o].invertY();
                                    playerBounce(o);
                                    break;
                                case 4: //studsa åt vänster
                                    ballList[o].position.X = player.playerX - 18;
                                    ballList[o].invertY();
                                    ballList[o].invertX();
                                    playerBounce(o);
                                    break;
                                case 6: //studsa åt höger
                                    ballList[o].position.X = player.playerX + player.playerWidth + 2;
                                    ballList[o].invertY();
                                    ballList[o].invertX();
                                    playerBounce(o);
                                    break;
                                case 2: //boll hamnar under shuttlen
                                    ballList[o].position.Y = player.playerY + player.playerHeight;
                                    ballList[o].invertY();
                                    playerBounce(o);
                                    break;
                            }
                        }
                    }

                    // Ball colour shows the mode: yellow for steel ball, black during bullet time,
                    // white otherwise.
                    if (steelBool)
                    {
                        ballList[i].clr = Color.Yellow;

                        // Counted once per ball in this loop, so the steel effect ends sooner with
                        // more balls; reaching 0 ends it.
                        steelDelay--;
                        if (steelDelay > 360)
                        {
                            steelDelay = 360;
                        }

                        if (steelDelay == 0)
                        {
                            steelDelay = 0;
                            steelBool = false;
                        }
                    }
                    else if (bulletBool)
                    {
                        ballList[i].clr = Color.Black;
                        daynightColor = Color.Red;
                    }
                    else if (!bulletBool)
                    {
                        ballList[i].clr = Color.White;
                        daynightColor = Color.White;
                    }
                }

                // Only the last ball in play costs a life when it falls out; extra balls simply
                // vanish.
                if (ballList.Count <= 1)
                {
                    sistaBollen = true;
                }
                else
                {
                    sistaBollen = false;
                }

                for (int thisBall = 0; thisBall < ballList.Count; thisBall++)
                {
                    if (sistaBollen)
                    {
                        // 600 is the bottom of the screen, so a ball whose top passes it is out.
                        if (ballList[thisBall].position.Y > 600)
                        {
                            // Losing a life clears shots, narrows the paddle, drops multiplier and
                            // combo, arms a new launch and clears pickups.
                            shotList.Clear();
                            ballList.RemoveAt(thisBall);
                            ballsLeft--;
                            player.playerWidth = 64;
                            multiplyer = 0;
                            combo = 0;
                            pressA();
                            resetPups();
                            trackCue = soundBank.GetCue("Death01");
                            trackCue.Play();

                            // On the last life the score goes into the top-score list if a gamer
                            // is signed in; the switch to game over follows further down once the
                            // life count is seen at 0.
                            if (ballsLeft == 0)
                            {
                                buttonAisVisible = false;

                                buttonAisVisible = true;
                                if (mPlayer != null)
                                {
                                    makeEntry();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ballList[thisBall].position.Y > 600)
                        {
                            ballList.RemoveAt(thisBall);
                        }
                    }
                }
            }

            // Moves each shot and tests it against every block: a hit costs a two-hit block its
            // flag, or removes the block for a flat 10 points, and the shot is removed either way.
            for (int p = 0; p < shotList.Count; p++)
            {
                shotList[p].update(BulletTime);

                for (int f = 0; f < blockList.Count; f++)
                {
                    if (shotList.Count > 0)
                    {
                        try
                        {
                            if (shotList[p].boundRect.Intersects(blockList[f].rectangle))
                            {
                                if (blockList[f].twoHits)
                                {
                                    blockList[f].twoHits = false;
                                    try
                                    {
                                        shotList.RemoveAt(p);
                                    }
                                    catch (Exception)
                                    { }
                                }
                                else
                                {
                                    try
                                    {
                                        blockList.RemoveAt(f);
                                        shotList.RemoveAt(p);
                                        score = score + 10;
                                    }
                                    catch (Exception)
                                    { }
                                }
                                // The shot is gone and the next one now stands at p.
                                p--;
                                break;
                            }

                            // Shots that leave the top of the screen are removed.
                            if (shotList[p].position.Y < 0)
                            {
                                shotList.RemoveAt(p);
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
            }

            // Shield pieces turn the ball back and vanish on contact.
            if (shieldOn)
            {
                for (int r = 0; r < ballList.Count; r++)
                {
                    for (int s = 0; s < shieldList.Count; s++)
                    {
                        try
                        {
                            if (shieldList[s] != null && shieldList[s].rectangle.Intersects(ballList[r].rectangle))
                            {
                                // The shield piece is strongRect, so 2 means the ball is above the
                                // piece and only its vertical direction flips, 4 and 6 mean it is
                                // at the side and both flip, and a ball below gives 8 and keeps
                                // its course.
                                uint bounceDir = rectBlock(shieldList[s].rectangle, ballList[r].rectangle, 2, 0);

                                switch (bounceDir)
                                {
                                    case 2:
                                        ballList[r].invertY();
                                        break;
                                    case 4:
                                        ballList[r].invertX();
                                        ballList[r].invertY();
                                        break;
                                    case 6:
                                        ballList[r].invertX();
                                        ballList[r].invertY();
                                        break;
                                }

                                if (shieldList.Count == 0)
                                {
                                    shieldOn = false;
                                }

                                shieldList.RemoveAt(s);
                                trackCue = soundBank.GetCue("WallHit");
                                trackCue.Play();
                            }
                        }
                        catch (Exception)
                        { }
                    }
                }
            }

            // Once the last piece is gone, the next shield pickup can build a new row.
            if (shieldList.Count == 0)
            {
                shieldOn = false;
            }

            // Moves each pickup; touching the paddle's current width by 32 pixels applies it, and
            // falling past 600 discards it.
            for (int n = 0; n < pwrList.Count; n++)
            {
                pwrList[n].update(BulletTime);

                if (pwrList[n].rectangle.Intersects(new Rectangle((int)player.playerX, (int)player.playerY, player.playerWidth, 32)))
                {
                    switch (pwrList[n].pwrType)
                    {
                        case 1:
                            pwrList.RemoveAt(n);
                            shield();
                            trackCue = soundBank.GetCue("PWR");
                            trackCue.Play();
                            break;
                        case 2:
                            pwrList.RemoveAt(n);
                            gun();
                            trackCue = soundBank.GetCue("PWR");
                            trackCue.Play();
                            break;
                        case 3:
                            pwrList.RemoveAt(n);
                            steelBall();
                            trackCue = soundBank.GetCue("PWR");
                            trackCue.Play();
                            break;
                        case 4:
                            pwrList.RemoveAt(n);
                            multiBall();
                            trackCue = soundBank.GetCue("PWR");
                            trackCue.Play();
                            break;
                        case 5:
                            pwrList.RemoveAt(n);
                            // The wider paddle lasts until a life is lost, resetPups runs, or a
                            // later wider pickup is missed.
                            player.playerWidth = 128;
                            trackCue = soundBank.GetCue("WiderGet");
                            trackCue.Play();
                            break;
                        case 6:
                            pwrList.RemoveAt(n);
                            ballsLeft++;
                            trackCue = soundBank.GetCue("PWR");
                            trackCue.Play();
                            // Catching the plus ball allows the next geExtraliv drop.
                            plussBallPossible = true;
                            break;
                    }
                }
                else
                {
                    if (pwrList[n].position.Y > 600)
                    {
                        switch (pwrList[n].pwrType)
                        {
                            // Missing a wider pickup narrows the paddle back to 64, even when it
                            // was widened by an earlier catch.
                            case 5:
                                player.playerWidth = 64;
                                trackCue = soundBank.GetCue("WiderLoose");
                                trackCue.Play();
                                break;
                            case 6:
                                plussBallPossible = true;
                                break;
                        }
                        pwrList.RemoveAt(n);
                    }
                }
            }

            // Block collisions run after the ball, shot, shield and pickup steps of the frame.
            blockHit();

            // Level cleared: pickups and balls are reset, the level number and cleared count rise,
            // and the next map is built for the entering screen.
            if (blockList.Count == 0 && ballsLeft > 0)
            {
                resetPups(); resetBalls();
                shotList.Clear();
                activeLevel = activeLevel + 1;
                clearedLevels = clearedLevels + 1;
                if (!oldMulti) { combo = 0; multiplyer = 0; }

                // In trial mode, clearing level 3 leads to the buy screen instead of level 4.
                if (activeLevel >= 4 && Guide.IsTrialMode)
                {
                    gamestate = "joke";
                }
                else
                {
                    newRand();
                    gamestate = "entering";
                    gamestateDelay = gamestateDelayTime;
                }

                // After level 30 play continues from level 1, while clearedLevels keeps rising.
                if (activeLevel > 30) { activeLevel = 1; }

                getMap(); buildMap();
            }

            // Blocks remain but no lives are left: game over, with level 1 rebuilt behind it.
            if (blockList.Count > 0 && ballsLeft == 0)
            {
                resetPups();
                resetBalls();
                shotList.Clear();
                activeLevel = 1;
                gamestate = "gameover";
                getMap();
                buildMap();
                buttonAisVisible = false;
                buttonAisVisible = true;
            }

            // The paddle moves after all collisions, using the same time scale.
            player.update(BulletTime);

            // Sets BulletTime and the charge for the next frame.
            updateBulletTime(gameTime);

            updateBar();

            scoreString = score.ToString();
            // Right-aligns the score at about 8 pixels per digit left of x = 725: a score of 1234
            // starts at 725 − 32 = 693.
            scorePos.X = (graphics.PreferredBackBufferWidth - 75) - (scoreString.Length * 8);
        }

        private void drawGameplay(SpriteBatch spriteBatch)
        {
            player.draw(spriteBatch);
            if (buttonAisVisible)
            {
                // The A prompt, 32 pixels square, is centred over the paddle 50 pixels above its
                // top.
                spriteBatch.Draw(btnA, new Rectangle((int)player.playerX + player.halfWidth - 16, (int)player.playerY - 50, 32, 32), Color.White);
            }

            foreach (SoftBlock s in blockList)
            {
                if (s != null)
                {
                    s.draw(spriteBatch, BulletTime);
                }
            }

            foreach (Ball ba in ballList)
            {
                if (ba != null)
                {
                    ba.draw(spriteBatch);
                }
            }

            foreach (ShotBullet sb in shotList)
            {
                if (sb != null)
                {
                    sb.draw(spriteBatch);
                }
            }

            foreach (SoftBlock sh in shieldList)
            {
                sh.draw(spriteBatch, BulletTime);
            }

            foreach (PWR pw in pwrList)
            {
                // Pickups turn black during bullet time.
                if (!bulletBool)
                {
                    pw.color = Color.White;
                }
                else
                {
                    pw.color = Color.Black;
                }
                pw.draw(spriteBatch);
            }

            hud.draw(spriteBatch);

            // The HUD shows the first three top-score lines, 40 pixels apart.
            for (int a = 0; a < 3; a++)
            {
                spriteBatch.DrawString(spriteFont,
                scoreList[a],
                    new Vector2(680, 450 + (a * 40)),
                   Color.White);
            }

            progressBar.draw(spriteBatch, combo);
            multiplyBar.draw(spriteBatch, multiplyer);
            ballBar.draw(spriteBatch, ballsLeft);
            // The 0 to 2 second charge is cast to a whole number before scaling, so the bar shows
            // 0, 4 or 8.
            bulletBar.draw(spriteBatch, (int)bulletdelay * 4);
            //Pwrs
            stats.draw(spriteBatch, scoreText, shells.ToString(), shellPos);
            stats.draw(spriteBatch, scoreText, scoreString, scorePos);
        }

        private void updatePaus(GameTime gametime)
        {
            // Marks blocks and clouds paused on every frame of the pause screen; the flags clear
            // when a menu item is chosen.
            foreach (SoftBlock s in blockList)
            {
                s.paused = true;
            }

            foreach (Cloud c in cloudsList)
            {
                c.paused = true;
            }

            gamestateDelay--;
            if (gamestateDelay < 1)
            {
                GamePadState gpState = GamePad.GetState(playerIndex);
                if (gpState.Buttons.Back == ButtonState.Pressed)
                {
                    exit();
                }

                if (gpState.Buttons.A == ButtonState.Pressed ||
                    gpState.Buttons.Start == ButtonState.Pressed)
                {
                    // Item 1 resumes play; item 2 quits to the title and resets the whole game.
                    switch (titleButtons)
                    {
                        case 1:
                            gamestate = "gameplay";
                            gamestateDelay = gamestateDelayTime;
                            trackCue = soundBank.GetCue("UnPause");
                            trackCue.Play();
                            break;
                        case 2:
                            gamestate = "title";
                            gamestateDelay = gamestateDelayTime;

                            blockList.Clear();
                            resetAll();
                            resetBalls();
                            resetPups();
                            // Both choices leave titleButtons at 1, so the title and the next
                            // pause menu open on their first item.
                            titleButtons = 1;
                            activeLevel = 1;
                            trackCue = soundBank.GetCue("MenuSound03");
                            trackCue.Play();
                            break;
                    }

                    foreach (SoftBlock s in blockList)
                    {
                        s.paused = false;
                    }

                    foreach (Cloud c in cloudsList)
                    {
                        c.paused = false;
                    }
                }

                btnDelay--;
                if (btnDelay < 1)
                {
                    if (gpState.ThumbSticks.Left.Y == -1 || gpState.DPad.Down == ButtonState.Pressed)
                    {
                        titleButtons++; btnDelay = 10;
                        trackCue = soundBank.GetCue("MenuSound01");
                        trackCue.Play();
                    }
                    else if (gpState.ThumbSticks.Left.Y == 1 || gpState.DPad.Up == ButtonState.Pressed)
                    {
                        titleButtons--; btnDelay = 10;
                        trackCue = soundBank.GetCue("MenuSound02");
                        trackCue.Play();
                    }
                    else { titleButtons = 0 + titleButtons; }

                    // The pause menu has two items and wraps between them.
                    if (titleButtons > 2)
                    {
                        titleButtons = 1;
                    }
                    else if (titleButtons < 1)
                    {
                        titleButtons = 2;
                    }
                }
            }
        }

        private void drawPaus(SpriteBatch spriteBatch)
        {
            // Darkens the game drawn beneath, then shows the paused title and the two buttons.
            spriteBatch.Draw(darkAlpha, fullScreenRect, Color.White);

            spriteBatch.Draw(pausedTitle, vecTitle, Color.White);

            switch (titleButtons)
            {
                case 1:
                    spriteBatch.Draw(btnResume, vecBtnResume, Color.White);
                    spriteBatch.Draw(btnExit, vecBtnExit, Color.Gray);
                    break;
                case 2:
                    spriteBatch.Draw(btnResume, vecBtnResume, Color.Gray);
                    spriteBatch.Draw(btnExit, vecBtnExit, Color.White);
                    break;
            }
            
            if (Guide.IsTrialMode)
            {
                showBuy(spriteBatch, 200, 400);
            }
        }

        private void updateGameover(GameTime gametime)
        {
            gamestateDelay--;

            if (gamestateDelay < 1)
            {
                GamePadState gpState = GamePad.GetState(playerIndex);

                // A returns to the title and, for an online full-game gamer, saves the score list.
                if (gpState.Buttons.A == ButtonState.Pressed)
                {
                    gamestate = "title";
                    gamestateDelay = gamestateDelayTime;
                    if (mPlayer != null && !Guide.IsTrialMode && mPlayer != null && mPlayer.IsSignedInToLive && mPlayer.Privileges.AllowOnlineSessions)
                    {
                        mode = SaveLoadMode.Save;
                    }
                }

                // Runs on every frame once the lockout has passed, so the game is already reset
                // while this screen shows.
                resetAll();
                resetPups();
                resetBalls();
                activeLevel = 1;
            }
        }

        private void drawGameover(SpriteBatch spriteBatch)
        {
            Screens goScreen = new Screens(Content.Load<Texture2D>("Title/GameoverScreen"), Vector2.Zero);
            goScreen.draw(spriteBatch);

            // Lists the ten top scores 30 pixels apart from y = 200; the final score comes from
            // scoreString.
            for (int scoreGuppen = 0; scoreGuppen < gameOverScoreList.Count; scoreGuppen++)
            {
                spriteBatch.DrawString(scoreText, gameOverScoreList[scoreGuppen], new Vector2(250, 200 + (scoreGuppen * 30)), Color.White);
            }

            spriteBatch.DrawString(enteringFont, scoreString, new Vector2(423, 112), Color.White);
            
            if (Guide.IsTrialMode)
            {
                showBuy(spriteBatch, 500, 200);
            }
        }

        private void updateJoke(GameTime gameTime)
        {
            // From the trial buy screen, A restarts at level 1 through the entering screen.
            gamestateDelay--;

            if (gamestateDelay < 1)
            {
                GamePadState gpState = GamePad.GetState(playerIndex);

                if (gpState.Buttons.A == ButtonState.Pressed)
                {
                    activeLevel = 1;
                    newRand();
                    gamestate = "entering";
                    gamestateDelay = gamestateDelayTime;
                    buttonAisVisible = true;
                    getMap();
                    buildMap();
                    trackCue = soundBank.GetCue("MenuSound02");
                    trackCue.Play();               
                }
            }
        }
        private void exiting(SpriteBatch spriteBatch)
        {
            // Shown while the sync manager stops before the game exits.
            spriteBatch.Draw(darkAlpha, fullScreenRect, Color.White);

            spriteBatch.DrawString(enteringFont, "exiting..", vecBtnStart, Color.White);
        }

        private void joke(SpriteBatch spriteBatch)
        {
            // At (800, 600) the 84 by 86 buy icon lies outside the 800 by 600 target, so showBuy
            // is called here for its X-to-buy input and its switch to gameplay once the game is
            // bought.
            showBuy(spriteBatch, 800, 600);
            spriteBatch.Draw(BuyScreen, fullScreenRect, Color.White);
        }

        private void makeEntry()
        {
            // Adds the current score under the gamer's tag to list listIndex, passing the sync
            // manager, then refreshes the display lines; mPlayer and mScores must both be set.
            SpynDoctor.TopScoreEntry entry = new SpynDoctor.TopScoreEntry(mPlayer.Gamertag, score);
            mScores.addEntry(listIndex, entry, mSyncManager);
            fillScoreLists();
        }

        private void fillScoreLists()
        {
            int maxNumOfEntries = 10;
            int destIndex = 0;
            SpynDoctor.TopScoreEntry[] scoreEntries = new SpynDoctor.TopScoreEntry[maxNumOfEntries];
            // Copies up to 10 entries of the list into scoreEntries, starting at index 0.
            mScores.fillPageFromFullList(listIndex, destIndex, scoreEntries);
            // HUD lines are reset first; game-over lines keep their old text until overwritten.
            for (int i = 0; i < scoreList.Count; i++)
            {
                scoreList[i] = "No Entry";
            }
            try
            {
                for (int entryIndex = 0; entryIndex < scoreEntries.Length; entryIndex++)
                {
                    // A slot left null makes the member access throw, and this catch skips it,
                    // leaving that line as it was.
                    try
                    {
                        SpynDoctor.TopScoreEntry entry = scoreEntries[entryIndex];
                        scoreList[entryIndex] = entry.Gamertag + "\n" + "Score: " + entry.Score + "\n";
                        gameOverScoreList[entryIndex] = entry.Gamertag + "  Score: " + entry.Score;
                    }
                    catch { }
                }
                // Asks for a save after each refresh when the gamer may go online with the full
                // game.
                if (!Guide.IsTrialMode && mPlayer != null && mPlayer.IsSignedInToLive && mPlayer.Privileges.AllowOnlineSessions)
                {
                    mode = SaveLoadMode.Save;
                }
            }
            catch (Exception)
            { }
        }

        private void switchMode()
        {
            // Drives a Load or Save request: from NotSaving it starts at OpenStorageContainer, at
            // ReadyToUse it runs the transfer, and in any other state it steps UpdateStorage once
            // per Update.
            switch (mode)
            {
                case SaveLoadMode.Save:
                    switch (storageState)
                    {
                        case StorageState.NotSaving:
                            storageState = StorageState.OpenStorageContainer;
                            break;

                        case StorageState.ReadyToUse:
                            SaveData();
                            // mode is set to None after SaveData returns, which also cancels the
                            // Save that makeEntry inside SaveData asks for through fillScoreLists.
                            mode = SaveLoadMode.None;
                            break;

                        default:
                            UpdateStorage();
                            break;
                    }
                    break;

                case SaveLoadMode.Load:
                    switch (storageState)
                    {
                        case StorageState.NotSaving:
                            storageState = StorageState.OpenStorageContainer;
                            break;

                        case StorageState.ReadyToUse:
                            LoadData();
                            // The same applies to a Save raised by fillScoreLists during LoadData.
                            mode = SaveLoadMode.None;
                            break;

                        default:
                            UpdateStorage();
                            break;
                    }
                    break;
            }
        }

        private void UpdateStorage()
        {
            switch (storageState)
            {
                default:
                    break;

                // The device selector opens only while no Guide is showing; until then this state
                // simply waits.
                case StorageState.SelectStorageDevice:
                    if (!Guide.IsVisible)
                    {
                        try
                        {
                            asyncResult = StorageDevice.BeginShowSelector(null, null);
                            storageState = StorageState.SelectingStorageDevice;
                        }
                        catch
                        {
                            asyncResult = StorageDevice.BeginShowSelector(null, null);
                            storageState = StorageState.SelectingStorageDevice;
                        }
                    }
                    break;

                case StorageState.SelectingStorageDevice:
                    // Polled on each Update until the player has picked a device.
                    if (asyncResult.IsCompleted)
                    {
                        storageDevice = StorageDevice.EndShowSelector(asyncResult);
                        storageState = StorageState.OpenStorageContainer;
                    }
                    break;

                case StorageState.OpenStorageContainer:
                    // Without a connected device the machine goes back to device selection first.
                    if (storageDevice == null || !storageDevice.IsConnected)
                    {
                        storageState = StorageState.SelectStorageDevice;
                        break;
                    }

                    try
                    {
                        asyncResult = storageDevice.BeginOpenContainer("DocoContainer", null, null);
                        storageState = StorageState.OpeningStorageContainer;
                    }
                    catch
                    {
                        // If the container cannot be opened, play goes on with a fresh empty list,
                        // the sync starts with it, and the request is dropped.
                        mScores = new SpynDoctor.TopScoreListContainer(1, 10);
                        mSyncManager.start(mPlayer, mScores);
                        storageState = StorageState.NotSaving;
                        mode = SaveLoadMode.None;
                    }
                    break;

                case StorageState.OpeningStorageContainer:
                    if (asyncResult.IsCompleted)
                    {
                        storageContainer = storageDevice.EndOpenContainer(asyncResult);
                        storageState = StorageState.ReadyToUse;
                    }
                    break;
            }
        }

        private void SaveData()
        {
            if (storageContainer == null)
            {
                storageState = StorageState.OpenStorageContainer;
            }
            else
            {
                try
                {
                    // An existing save.txt is deleted so CreateFile starts a new file.
                    if (storageContainer.FileExists("save.txt"))
                    {
                        storageContainer.DeleteFile("save.txt");
                    }
                    using (System.IO.Stream stream = storageContainer.CreateFile("save.txt"))
                    {
                        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
                        // The list writes itself through the BinaryWriter; LoadData reads the same
                        // layout back through the TopScoreListContainer constructor.
                        mScores.save(writer);
                        writer.Close();
                    }
                }
                catch (System.IO.IOException)
                {
                }
                finally
                {
                    // The container is disposed and released whether or not writing succeeded, and
                    // the machine returns to NotSaving.
                    storageContainer.Dispose();
                    storageContainer = null;
                    storageState = StorageState.NotSaving;
                    if (mScores != null)
                    {
                        makeEntry();
                    }
                }
            }
        }

        private void LoadData()
        {
            if (storageContainer == null)
            {
                storageState = StorageState.OpenStorageContainer;
            }
            else
            {
                try
                {
                    // Opens save.txt for reading; an IOException, such as a missing file, is
                    // handled below with an empty list.
                    using (System.IO.Stream stream = storageContainer.OpenFile("save.txt", System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
                        // A list that already exists is kept and the file is not read into it.
                        if (mScores == null)
                        {
                            mScores = new SpynDoctor.TopScoreListContainer(reader);
                            fillScoreLists();
                        }
                        stream.Close();
                    }
                }
                catch (System.IO.IOException)
                {
                    // Any IOException leaves the game with a fresh empty list.
                    mScores = new SpynDoctor.TopScoreListContainer(1, 10);
                }
                finally
                {
                    storageContainer.Dispose();
                    storageContainer = null;
                    storageState = StorageState.NotSaving;
                    // A gamer who signed in before the load started the sync without a list.
                    mSyncManager.start(mPlayer, mScores);
                }
            }
        }

        /// <summary>
        /// 819200 = 800 × 1024: the day-night texture is stretched across 1024 screen widths, one
        /// per timeStep value.
        /// </summary>
        Rectangle bgRect = new Rectangle(0, 0, 819200, 600);

        private void drawBg(SpriteBatch spriteBatch)
        {
            // timeStep 3 puts x at −2400, showing the stretched texture from 2400 to 3200.
            bgRect.X = -timeStep * 800;
            // During bullet time the background, stars and clouds are skipped, leaving the white
            // clear.
            if (!bulletBool)
            {
                spriteBatch.Draw(dayNightBg, bgRect, daynightColor);

                // Stars appear only at the two ends of the cycle, timeStep below 305 or above 755.
                if (timeStep < 305 || timeStep > 755)
                {
                    foreach (Star s in starList)
                    {
                        // Stars move only while drawn, since their update runs here in Draw.
                        s.update();
                        s.draw(spriteBatch);
                    }
                }

                foreach (Cloud c in cloudsList)
                {
                    c.draw(spriteBatch);
                }
            }
        }

        System.Random randOne = new System.Random();
        System.Random randTwo = new System.Random();

        private void initClouds()
        {
            // Rerolls once to avoid the same cloud texture twice in a row. Next(1, 9) yields 1..8,
            // one for each texture.
            resultRand = randTwo.Next(1, 9);
            if (resultRand == savedResult)
            {
                resultRand = randTwo.Next(1, 9);
            }
            // Position is x 0 to 799 and y 0 to 399, each rerolled once if it equals the previous
            // cloud's; the cloud sits 50 pixels lower, at y 50 to 449.
            int x = randOne.Next(800);
            int y = randOne.Next(400);
            if (x == savedRandX)
            {
                x = randOne.Next(800);
            }
            if (y == savedRandY)
            {
                y = randOne.Next(400);
            }
            int p;
            switch (resultRand)
            {
                
                case 0:
                    // p + 1 gives 1 or 2 for the Cloud's last argument.
                    p = randOne.Next(2);
                    cloudsList.Add(new Cloud(Content.Load<Texture2D>("BG/Clouds/Clo01"), new Rectangle(x, y + 50, 128, 16), p + 1));
                    break;
                case 1:
                    p = randOne.Next(2);
                    cloudsList.Add(new Cloud(Content.Load<Texture2D>("BG/Clouds/Clo01"), new Rectangle(x, y + 50, 128, 16), p + 1));
                    break;
                case 2:
                    p = randOne.Next(2);
                    cloudsList.Add(new Cloud(Content.Load<Texture2D>("BG/Clouds/Clo02"), new Rectangle(x, y + 50, 128, 16), p + 1));
                    break;
                case 3:
                    p = randOne.Next(2);
                    cloudsList.Add(new Cloud(Content.Load<Texture2D>("BG/Clouds/Clo03"), new Rectangle(x, y + 50, 128, 16), p + 1));
                    break;
                case 4:
                    p = randOne.Next(2);
                    cloudsList.Add(new Cloud(Content.Load<Texture2D>("BG/Clouds/Clo04"), new Rectangle(x, y + 50, 128, 16), p + 1));
                    break;
                case 5:
                    p = randOne.Next(2);
                    cloudsList.Add(new Cloud(Content.Load<Texture2D>("BG/Clouds/Clo05"), new Rectangle(x, y + 50, 128, 16), p + 1));
                    break;
                case 6:
                    p = randOne.Next(2);
                    cloudsList.Add(new Cloud(Content.Load<Texture2D>("BG/Clouds/Clo06"), new Rectangle(x, y + 50, 128, 16), p + 1));
                    break;
                case 7:
                    p = randOne.Next(2);
                    cloudsList.Add(new Cloud(Content.Load<Texture2D>("BG/Clouds/Clo07"), new Rectangle(x, y + 50, 128, 16), p + 1));
                    break;
                case 8:
                    p = randOne.Next(2);
                    cloudsList.Add(new Cloud(Content.Load<Texture2D>("BG/Clouds/Clo08"), new Rectangle(x, y + 50, 128, 16), p + 1));
                    break;
            }
            // Remembered for the repeat check of the next cloud.
            savedResult = resultRand;
            savedRandX = x;
            savedRandY = y;
        }

        int starAmount = 64;

        private void initStars()
        {
            Random randomStar = new Random();
            // Counts from 1, so 63 stars are made, each at a random point of the 800 by 600 screen
            // with a speed value of 1 to 36.
            for (int i = 1; i < starAmount; i++)
            {
                int speed = randomStar.Next(36);
                int starX = randomStar.Next(800);
                int starY = randomStar.Next(600);
                starList.Add(new Star(Content.Load<Texture2D>("BG/Clouds/Star"), new Vector2(starX, starY), (speed + 1)));
            }
        }

        public void exit()
        {
            // Asks before quitting, with No at index 1 as the default button; the box opens only
            // when no Guide is showing.
            List<string> buttons = new List<string>();
            buttons.Add("Yes");
            buttons.Add("No");
            if (!Guide.IsVisible)
            {
                Guide.BeginShowMessageBox("Exit to Xbox Home?", "This will end the game,\nare you sure?", buttons, 1, MessageBoxIcon.Alert, ExitYesNo, null);
            }
            buttons.Clear();
        }

        public void ExitYesNo(IAsyncResult r)
        {
            // Result 0 is Yes: the game shows the exiting screen and passes Exit to
            // mSyncManager.stop as its callback; a dismissed box gives no result and nothing
            // happens.
            int? result = Guide.EndShowMessageBox(r);

            if (result == 0) { gamestate = "exiting"; mSyncManager.stop(delegate() { Exit(); }, true); }
        }

        private void playWallHit()
        {
            trackCue = soundBank.GetCue("WallHit");
            trackCue.Play();
        }

        private void newRand()
        {
            // Picks a tip and rerolls once if it is tip 0, so tip 0 shows only when both draws
            // land on it, 1 in 676 with 26 tips.
            infoRand = Rand.Next(0, infoString.Length);
            if (infoRand == 0)
            {
                infoRand = Rand.Next(0, infoString.Length);
            }
        }

        private void showBuy(SpriteBatch spriteBatch, int x, int y)
        {
            // X opens the marketplace during the trial; a privilege error opens sign-in instead,
            // and an already open Guide is ignored.
            if (GamePad.GetState(playerIndex).Buttons.X == ButtonState.Pressed)
            {
                if (Guide.IsTrialMode)
                {
                    if (!Guide.IsVisible)
                    {
                        try
                        {
                            Guide.ShowMarketplace(playerIndex);
                            marketPlaceWasShown = true;
                        }
                        catch (GuideAlreadyVisibleException)
                        {
                        }
                        catch (GamerPrivilegeException)
                        {
                            Guide.ShowSignIn(1, true);
                        }
                    }
                }
            }
            // Once the game is bought and no Guide is open, play resumes; from the joke screen
            // this enters the level already built.
            if (!Guide.IsVisible)
            {
                //not trialmode
                if (!Guide.IsTrialMode)
                {
                    gamestate = "gameplay";
                }
            }
            // The buy icon is 84 by 86 pixels at (x, y).
            spriteBatch.Draw(buy, new Rectangle(x, y, 84, 86), Color.White);
        }
    }
}
