using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace XNA_framework.Tests
{
    /// <summary>
    /// Runs each game as Program.Main does, all on one thread (MonoGame's DesktopGL keeps the
    /// first thread that touched it as its UI thread), with a Driver that plays a script.
    /// </summary>
    static class GameHost
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static GameHost()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public static Driver Play(Func<Driver, IEnumerable> script, bool fullVersion = false)
        {
            Driver driver = null;
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() =>
            {
                TextWriter console = Console.Out;
                StringWriter output = new StringWriter();
                Console.SetOut(TextWriter.Synchronized(output));
                try
                {
                    Guide.Reset();
                    Guide.SimulateTrialMode = !fullVersion;
                    StorageDevice.SimulateNoSelection = false;
                    using (Game1 game = new Game1())
                    {
                        driver = new Driver(game, script, output);
                        game.Components.Add(driver);
                        game.Run();
                        driver.Pad.Dispose();
                    }
                    // MonoGame expects one game a process: it queues the disposed game's GL
                    // context for the next game's loop (which would delete it after SDL has been
                    // shut down and started again), and it shuts OpenAL down but keeps it marked
                    // as started.
                    BindingFlags hidden = BindingFlags.Static | BindingFlags.NonPublic;
                    ((List<IntPtr>)typeof(GraphicsDevice).GetField("_disposeContexts", hidden).GetValue(null)).Clear();
                    FieldInfo soundState = typeof(SoundEffect).GetField("_systemState", hidden);
                    soundState.SetValue(null, Enum.ToObject(soundState.FieldType, 0));
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    Console.SetOut(console);
                    done.Set();
                }
            });
            done.Wait();
            if (error == null)
            {
                error = driver.Error;
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return driver;
        }
    }

    /// <summary>
    /// A component of the test's own: each update it runs the script up to its next frame. A
    /// script yields null to wait a frame, or another script to run that one first.
    /// </summary>
    class Driver : GameComponent
    {
        private const int FRAME_LIMIT = 60 * 150;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private readonly StringWriter output;

        public Driver(Game game, Func<Driver, IEnumerable> script, StringWriter output)
            : base(game)
        {
            this.output = output;
            Pad = new VirtualPad();
            stack.Push(script(this).GetEnumerator());
        }

        public VirtualPad Pad { get; private set; }
        public int Frame { get; private set; }
        public Exception Error { get; private set; }
        /// <summary>False when the game ended by itself before the script did.</summary>
        public bool ScriptFinished { get; private set; }

        public string Output
        {
            get { return output.ToString(); }
        }

        public SceneManager Scenes
        {
            get { return Game.Components.OfType<SceneManager>().Single(); }
        }

        public SceneGame Round
        {
            get { return Scenes.Now as SceneGame; }
        }

        public GameTask Task
        {
            get { return Round == null ? null : Get<GameTask>(Round, "gameTask"); }
        }

        public override void Update(GameTime gameTime)
        {
            Frame++;
            try
            {
                if (Frame > FRAME_LIMIT)
                {
                    throw new TimeoutException("the script ran past its frame limit");
                }
                while (stack.Count > 0)
                {
                    IEnumerator step = stack.Peek();
                    if (!step.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    if (step.Current is IEnumerable inner)
                    {
                        stack.Push(inner.GetEnumerator());
                        continue;
                    }
                    return;
                }
                ScriptFinished = true;
            }
            catch (Exception e)
            {
                Error = e;
                stack.Clear();
            }
            Game.Exit();
        }

        /// <summary>The cue that SoundManager keeps in that field was started.</summary>
        public bool Played(string cueField)
        {
            Cue cue = Get<Cue>(Scenes.SoundManager, cueField);
            return cue != null && !cue.IsPrepared;
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target, field).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        private static FieldInfo Field(object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                {
                    return info;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public IEnumerable Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                yield return null;
            }
        }

        public IEnumerable Until(Func<bool> condition, string what, double seconds = 30)
        {
            for (int frame = 0; !condition(); frame++)
            {
                if (frame > seconds * 60)
                {
                    throw new TimeoutException("waited in vain for " + what + " in " + Describe());
                }
                yield return null;
            }
        }

        private string Describe()
        {
            Scene now = Scenes.Now;
            return (now == null ? "no scene" : now.SceneName)
                + (now is SceneTitle ? " state " + TitleStatus : "")
                + (Task == null ? "" : " task " + Task.GetType().Name)
                + ", guide " + (Guide.IsVisible ? "open" : "closed")
                + ", " + Gamer.SignedInGamers.Count + " signed in; output: " + Output;
        }

        /// <summary>
        /// Presses a button until the game has seen it down, then lets it go until it has seen it
        /// up (SDL takes the virtual pad's state only when MonoGame pumps its events).
        /// </summary>
        public IEnumerable Tap(Buttons button)
        {
            Pad.Set(button, true);
            yield return Until(() => GamePad.GetState(PlayerIndex.One).IsButtonDown(button), button + " down");
            Pad.Set(button, false);
            yield return Until(() => GamePad.GetState(PlayerIndex.One).IsButtonUp(button), button + " up");
        }

        /// <summary>
        /// Waits for the open message box's answer, then hides the guide in that same update, as a
        /// console's guide may close before the game polls it again.
        /// </summary>
        public IEnumerable CloseGuideWithTheAnswer()
        {
            BindingFlags hidden = BindingFlags.Static | BindingFlags.NonPublic;
            FieldInfo closing = typeof(Guide).GetField("closing", hidden);
            yield return Until(() => (bool)closing.GetValue(null), "the box's answer");
            closing.SetValue(null, false);
            typeof(Guide).GetField("isVisible", hidden).SetValue(null, false);
        }

        public int TitleStatus
        {
            get { return Get<int>(Scenes.Now, "titleStatus"); }
        }

        /// <summary>From the start to the title's blinking "press button".</summary>
        public IEnumerable ToPressButton()
        {
            return Until(() => Scenes.Now is SceneTitle && TitleStatus == 1, "the press-button title");
        }

        /// <summary>From the start to the title menu: A on the pad and the guide's sign-in.</summary>
        public IEnumerable ToMenu()
        {
            yield return ToPressButton();
            yield return Tap(Buttons.A);
            yield return Until(() => Scenes.Now is SceneTitle && TitleStatus == 5, "the title menu");
        }

        /// <summary>Puts the player at a spot on the map, facing +Z, the camera behind.</summary>
        public void Teleport(Vector3 position)
        {
            Round.Player.Initialize(position, 0, Round.MapManager.GetIndexNumber(position, Vector3.Zero));
        }

        /// <summary>
        /// Holds the left stick so that the player walks in a world direction, undoing the turn
        /// of the camera that Player.Calculate applies.
        /// </summary>
        public void Walk(Vector3 direction)
        {
            double angle = Round.Player.CameraPosRotateY + Math.PI;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            direction.Normalize();
            float x = direction.X * cos - direction.Z * sin;
            float z = direction.X * sin + direction.Z * cos;
            Pad.Sticks(-x, z);
        }

        /// <summary>From the start through the menu's Play to the hunt.</summary>
        public IEnumerable ToHunt()
        {
            yield return ToMenu();
            yield return Tap(Buttons.A);
            yield return Until(() => Task is GameTaskDetect, "the hunt", 60);
        }
    }

    /// <summary>
    /// A game pad: SDL's virtual joystick, which MonoGame's GamePad sees as PlayerIndex.One.
    /// </summary>
    sealed class VirtualPad : IDisposable
    {
        private const string SDL = "libSDL2-2.0.so.0";
        private static readonly Dictionary<Buttons, int> buttonIndex = new Dictionary<Buttons, int>
        {
            { Buttons.A, 0 }, { Buttons.B, 1 }, { Buttons.Back, 4 }, { Buttons.Start, 6 },
            { Buttons.DPadUp, 11 }, { Buttons.DPadDown, 12 }, { Buttons.DPadLeft, 13 }, { Buttons.DPadRight, 14 },
        };

        private readonly int index;
        private readonly IntPtr joystick;

        [DllImport(SDL)] private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(SDL)] private static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(SDL)] private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] private static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(SDL)] private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        public VirtualPad()
        {
            index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            joystick = SDL_JoystickOpen(index);
            if (index < 0 || joystick == IntPtr.Zero)
            {
                throw new InvalidOperationException("SDL gave no virtual joystick");
            }
        }

        public void Set(Buttons button, bool pressed)
        {
            SDL_JoystickSetVirtualButton(joystick, buttonIndex[button], (byte)(pressed ? 1 : 0));
        }

        /// <summary>Sticks from -1 to 1, up positive as in XNA.</summary>
        public void Sticks(float leftX, float leftY, float rightX = 0, float rightY = 0)
        {
            SDL_JoystickSetVirtualAxis(joystick, 0, (short)(leftX * short.MaxValue));
            SDL_JoystickSetVirtualAxis(joystick, 1, (short)(-leftY * short.MaxValue));
            SDL_JoystickSetVirtualAxis(joystick, 2, (short)(rightX * short.MaxValue));
            SDL_JoystickSetVirtualAxis(joystick, 3, (short)(-rightY * short.MaxValue));
        }

        public void Dispose()
        {
            SDL_JoystickClose(joystick);
            SDL_JoystickDetachVirtual(index);
        }
    }
}
