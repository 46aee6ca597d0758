/*
 * Runs each test's Game1 on one shared background thread and steers it frame by frame. Play queues
 * a job for that thread and blocks until the game's Run returns, then rethrows any failure. A
 * Script component calls the current step once per update, reads the back buffer when asked, and
 * exits the game when the steps run out or one fails. Pad feeds input through an SDL virtual
 * controller, and Get and Set reach private fields by reflection. All of this state is static, so
 * tests run one at a time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using DoCoNoid;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// Runs a real Game1 on one shared thread, steered by a scripted component: each step is
    /// called once a frame until it returns true, then the next one runs; after the last the game
    /// exits. Games are never disposed (that would shut audio down for the whole process).
    /// </summary>
    static class GameRunner
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        /// <summary>
        /// The static constructor starts the single consumer thread the first time GameRunner is
        /// used, and every later game runs on that same thread.
        /// </summary>
        static GameRunner()
        {
            Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// The caller blocks until the job has finished. An exception from construction or Run, or
        /// one a step recorded, is rethrown wrapped, which fails the test.
        /// </summary>
        public static Game1 Play(params Func<Game1, bool>[] steps)
        {
            Game1 game = null;
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        game = new Game1();
                        Script script = new Script(game, steps);
                        game.Components.Add(script);
                        game.Run();
                        // This is read once Run has returned; null means every step finished.
                        error = script.Error;
                    }
                    catch (Exception e) { error = e; }
                    // The event is set on success and on failure alike, so the Wait below cannot
                    // hang on a job that throws.
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                throw new Exception("game script failed", error);
            return game;
        }

        /// <summary>Waits until the intro takes Start, then releases it on the title.</summary>
        public static Func<Game1, bool>[] ToTitle()
        {
            // The first step presses Start every frame until the title shows, which carries it
            // through the intro's delay; the second releases everything and finishes at once.
            return new Func<Game1, bool>[]
            {
                g => { Pad.Press(Pad.Start); return g.gamestate == "title"; },
                g => Pad.ReleaseAll(),
            };
        }

        /// <summary>Back opens the exit box.</summary>
        public static Func<Game1, bool> OpenExitBox()
        {
            return g => Pad.Press(Pad.Back) && Guide.IsVisible;
        }

        /// <summary>
        /// Each call makes its own counter. With frames = 10 the step returns false nine times and
        /// true on the tenth call; 0 or less finishes on the first call.
        /// </summary>
        public static Func<Game1, bool> Wait(int frames)
        {
            int left = frames;
            return g => --left <= 0;
        }

        /// <summary>From the intro into play on level 1.</summary>
        public static Func<Game1, bool>[] IntoPlay()
        {
            return ToTitle().Concat(new Func<Game1, bool>[]
            {
                g => Pad.Press(Pad.Start) && g.gamestate == "entering",
                g => Pad.Release(Pad.Start) && Pad.Press(Pad.A) && g.gamestate == "gameplay",
                g => Pad.Release(Pad.A),
            }).ToArray();
        }

        /// <summary>Launches a ball with A and waits until it is in play.</summary>
        public static Func<Game1, bool> Launch()
        {
            // Short-circuit order matters here: A is pressed every frame until a ball exists, and
            // only then does Release run, which returns true and ends the step.
            return g => Pad.Press(Pad.A) && g.Get<IList>("ballList").Count > 0 && Pad.Release(Pad.A);
        }

        /// <summary>Game over with the given score: the last ball is put below the paddle to fall.</summary>
        public static Func<Game1, bool>[] GameOver(int score)
        {
            // With ballsLeft at 1 the fall ends the game. After launch the first ball is moved to
            // y 560, below the paddle, and the last step waits for gameover.
            return new Func<Game1, bool>[]
            {
                g => { g.Set("ballsLeft", 1); g.Set("score", score); return true; },
                Launch(),
                g => { g.Get<IList>("ballList")[0].Set("position", new Vector2(100, 560)); return true; },
                g => g.gamestate == "gameover",
            };
        }

        public static T Get<T>(this object o, string field)
        {
            return (T)Field(o, field).GetValue(o);
        }

        public static void Set(this object o, string field, object value)
        {
            Field(o, field).SetValue(o, value);
        }

        /// <summary>
        /// GetField with these flags does not search private fields of base classes. When no field
        /// matches it returns null, and Get or Set then throws NullReferenceException.
        /// </summary>
        static FieldInfo Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }

        /// <summary>Set true to have the next frame read back; Frame then holds its pixels.</summary>
        public static bool Capture;
        public static Color[] Frame;

        public static Color Pixel(int x, int y)
        {
            // The index is the row times the 800-pixel width plus the column: Pixel(799, 599)
            // reads 599 × 800 + 799 = 479999, the last pixel. Frame must be captured first.
            return Frame[y * 800 + x];
        }

        /// <summary>
        /// Update and draw orders of 100 run this after components left at the default order of 0.
        /// </summary>
        class Script : DrawableGameComponent
        {
            readonly Queue<Func<Game1, bool>> steps;
            int frames;
            public Exception Error;

            public Script(Game game, Func<Game1, bool>[] steps) : base(game)
            {
                this.steps = new Queue<Func<Game1, bool>>(steps);
                UpdateOrder = 100;
                DrawOrder = 100;
            }

            public override void Draw(GameTime gameTime)
            {
                // A Capture set in a step's Update is served by the next Draw, so the step after
                // it can read Frame; clearing the flag limits the read to one frame.
                if (Capture)
                {
                    Frame = new Color[800 * 600];
                    GraphicsDevice.GetBackBufferData(Frame);
                    Capture = false;
                }
            }

            public override void Update(GameTime gameTime)
            {
                // The controller is attached here, on the game thread, at the first update, and it
                // is kept for the whole process.
                Pad.Attach();
                try
                {
                    // A step that returns false is called again next frame. One that returns true
                    // is removed, and the next step first runs on the following frame.
                    if (steps.Count > 0 && steps.Peek()((Game1)Game))
                    {
                        steps.Dequeue();
                        // Resetting the counter gives each step its own 1200-frame budget. The
                        // timeout message counts the remaining steps including the stuck one, so 1
                        // means the last step.
                        frames = 0;
                    }
                    else if (++frames > 1200)
                        throw new TimeoutException("step " + (steps.Count) + " from the end never finished");
                }
                catch (Exception e) { Error = e; steps.Clear(); }
                // This is reached both when all steps have passed and after a failure has cleared
                // the queue. Buttons are released so the next game, which shares the controller,
                // starts with nothing held.
                if (steps.Count == 0)
                {
                    Pad.ReleaseAll();
                    Game.Exit();
                }
            }
        }
    }

    /// <summary>SDL's virtual game controller, attached once per process as PlayerIndex.One.</summary>
    static unsafe class Pad
    {
        /// <summary>
        /// Button numbers match the b indices of the mapping in Attach, and axis numbers match its
        /// a indices; guide is b5 and has no constant.
        /// </summary>
        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, Up = 11, Down = 12, Left = 13, Right = 14;
        public const int LeftX = 0, LeftY = 1, LeftTrigger = 4, RightTrigger = 5;
        const string Sdl = "libSDL2-2.0.so.0";
        static IntPtr joystick;

        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern Guid SDL_JoystickGetDeviceGUID(int index);
        [DllImport(Sdl)] static extern void SDL_JoystickGetGUIDString(Guid guid, byte* buf, int size);
        [DllImport(Sdl)] static extern int SDL_GameControllerAddMapping(string mapping);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        public static void Attach()
        {
            if (joystick != IntPtr.Zero)
                return;
            // The virtual device has 6 axes, 15 buttons and no hats; its index is then used to
            // read its GUID and open it.
            int index = SDL_JoystickAttachVirtual(2, 6, 15, 0);
            byte* buf = stackalloc byte[64];
            SDL_JoystickGetGUIDString(SDL_JoystickGetDeviceGUID(index), buf, 64);
            // A mapping keyed by the device's GUID string makes SDL treat it as a game controller
            // with this button and axis layout.
            SDL_GameControllerAddMapping(Marshal.PtrToStringAnsi((IntPtr)buf) + ",Virtual,a:b0,b:b1,x:b2,y:b3,back:b4,guide:b5,start:b6,leftstick:b7,rightstick:b8,leftshoulder:b9,rightshoulder:b10,dpup:b11,dpdown:b12,dpleft:b13,dpright:b14,leftx:a0,lefty:a1,rightx:a2,righty:a3,lefttrigger:a4,righttrigger:a5,");
            joystick = SDL_JoystickOpen(index);
        }

        /// <summary>
        /// Returns true so that calls can be chained with &amp;&amp; inside a step; pressing a
        /// button that is already held leaves it held.
        /// </summary>
        public static bool Press(params int[] buttons)
        {
            foreach (int b in buttons)
                SDL_JoystickSetVirtualButton(joystick, b, 1);
            return true;
        }

        public static bool Release(params int[] buttons)
        {
            foreach (int b in buttons)
                SDL_JoystickSetVirtualButton(joystick, b, 0);
            return true;
        }

        public static bool Axis(int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(joystick, axis, value);
            return true;
        }

        /// <summary>
        /// Clears all 15 buttons and 6 axes, the counts given at attach.
        /// </summary>
        public static bool ReleaseAll()
        {
            for (int b = 0; b < 15; b++)
                SDL_JoystickSetVirtualButton(joystick, b, 0);
            for (int a = 0; a < 6; a++)
                SDL_JoystickSetVirtualAxis(joystick, a, 0);
            return true;
        }
    }
}
