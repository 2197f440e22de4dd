// Stand-in for XNA's avatars (Microsoft.Xna.Framework.GamerServices). The console's avatar
// renderer is not rebuilt: AvatarRenderer.Draw draws nothing. Descriptions carry only a height,
// and the preset animations only a fixed length, a position and identity bone transforms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public struct AvatarExpression
    {
    }

    public enum AvatarAnimationPreset
    {
        Stand0,
        MaleSurprised,
        MaleIdleLookAround,
        MaleYawn,
        MaleLaugh,
        FemaleIdleShiftWeight,
        FemaleLaugh,
        FemaleIdleLookAround,
    }

    public interface IAvatarAnimation
    {
        ReadOnlyCollection<Matrix> BoneTransforms { get; }
        TimeSpan CurrentPosition { get; set; }
        AvatarExpression Expression { get; }
        TimeSpan Length { get; }
        void Update(TimeSpan elapsedAnimationTime, bool loop);
    }

    public class AvatarDescription
    {
        /// <summary>The shortest and the tallest avatar, in metres.</summary>
        private const float MIN_HEIGHT = 1.3f;
        private const float MAX_HEIGHT = 1.9f;

        private static readonly Random random = new Random();

        private AvatarDescription(float height)
        {
            Height = height;
        }

        public float Height { get; private set; }

        public bool IsValid
        {
            get { return true; }
        }

        public static AvatarDescription CreateRandom()
        {
            lock (random)
            {
                return new AvatarDescription(
                    MIN_HEIGHT + (float)random.NextDouble() * (MAX_HEIGHT - MIN_HEIGHT));
            }
        }

        /// <summary>
        /// Completes at once, handing the callback that gamer's avatar.
        /// </summary>
        public static IAsyncResult BeginGetFromGamer(Gamer gamer, AsyncCallback callback, object state)
        {
            return CompletedAsyncResult.Complete(((SignedInGamer)gamer).Avatar, callback, state);
        }

        public static AvatarDescription EndGetFromGamer(IAsyncResult result)
        {
            return (AvatarDescription)((CompletedAsyncResult)result).Value;
        }
    }

    public class AvatarRenderer : IDisposable
    {
        /// <summary>The bones of an avatar's skeleton.</summary>
        public const int BoneCount = 71;

        public AvatarRenderer(AvatarDescription avatarDescription)
        {
        }

        public Matrix World { get; set; }

        public Matrix View { get; set; }

        public Matrix Projection { get; set; }

        public void Draw(IAvatarAnimation animation)
        {
        }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
        }

        public void Dispose()
        {
        }
    }

    public class AvatarAnimation : IAvatarAnimation, IDisposable
    {
        /// <summary>Seconds of each preset, in the order of AvatarAnimationPreset.</summary>
        private static readonly double[] presetSeconds = { 2.0, 2.5, 4.0, 3.5, 3.0, 4.0, 3.0, 4.5 };

        private readonly TimeSpan length;
        private TimeSpan currentPosition;

        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            length = TimeSpan.FromSeconds(presetSeconds[(int)animationPreset]);
            Matrix[] bones = new Matrix[AvatarRenderer.BoneCount];
            for (int i = 0; i < bones.Length; i++)
            {
                bones[i] = Matrix.Identity;
            }
            BoneTransforms = new ReadOnlyCollection<Matrix>(bones);
        }

        public TimeSpan Length
        {
            get { return length; }
        }

        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set { currentPosition = value; }
        }

        public ReadOnlyCollection<Matrix> BoneTransforms { get; private set; }

        public AvatarExpression Expression
        {
            get { return new AvatarExpression(); }
        }

        /// <summary>
        /// Moves the position on; with loop it wraps at the length, without it stops there.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            currentPosition += elapsedAnimationTime;
            if (currentPosition >= length)
            {
                currentPosition = loop ? new TimeSpan(currentPosition.Ticks % length.Ticks) : length;
            }
        }

        public void Dispose()
        {
        }
    }
}
