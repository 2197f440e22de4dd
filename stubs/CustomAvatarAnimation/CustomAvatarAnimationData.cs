// Replacement for the custom avatar animation types that the game took from outside the project:
// the data of a motion made outside the avatar presets, and the reader that loads it from an .xnb
// file through ContentManager. Written from the game's callers (Player.LoadContent).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// One bone's transform from a point in time on.
    /// </summary>
    public class Keyframe
    {
        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }

        public int Bone { get; private set; }

        public TimeSpan Time { get; private set; }

        public Matrix Transform { get; private set; }
    }

    /// <summary>
    /// The face from a point in time on.
    /// </summary>
    public class ExpressionKeyframe
    {
        public ExpressionKeyframe(TimeSpan time, AvatarExpression expression)
        {
            Time = time;
            Expression = expression;
        }

        public TimeSpan Time { get; private set; }

        public AvatarExpression Expression { get; private set; }
    }

    /// <summary>
    /// A motion as it is stored: its name, its length and its keyframes in time order.
    /// </summary>
    public class CustomAvatarAnimationData
    {
        public CustomAvatarAnimationData(string name, TimeSpan length,
            List<Keyframe> keyframes, List<ExpressionKeyframe> expressionKeyframes)
        {
            Name = name;
            Length = length;
            Keyframes = keyframes;
            ExpressionKeyframes = expressionKeyframes;
        }

        public string Name { get; private set; }

        public TimeSpan Length { get; private set; }

        public List<Keyframe> Keyframes { get; private set; }

        public List<ExpressionKeyframe> ExpressionKeyframes { get; private set; }
    }

    /// <summary>
    /// Reads a motion: its name, its length in ticks, the keyframes (bone, ticks, matrix) and the
    /// expression keyframes (ticks), each list led by its count.
    /// </summary>
    public class CustomAvatarAnimationDataReader : ContentTypeReader<CustomAvatarAnimationData>
    {
        protected override CustomAvatarAnimationData Read(ContentReader input,
            CustomAvatarAnimationData existingInstance)
        {
            string name = input.ReadString();
            TimeSpan length = new TimeSpan(input.ReadInt64());

            int count = input.ReadInt32();
            List<Keyframe> keyframes = new List<Keyframe>(count);
            for (int i = 0; i < count; i++)
            {
                int bone = input.ReadInt32();
                TimeSpan time = new TimeSpan(input.ReadInt64());
                keyframes.Add(new Keyframe(bone, time, input.ReadMatrix()));
            }

            count = input.ReadInt32();
            List<ExpressionKeyframe> expressionKeyframes = new List<ExpressionKeyframe>(count);
            for (int i = 0; i < count; i++)
            {
                TimeSpan time = new TimeSpan(input.ReadInt64());
                expressionKeyframes.Add(new ExpressionKeyframe(time, new AvatarExpression()));
            }

            return new CustomAvatarAnimationData(name, length, keyframes, expressionKeyframes);
        }
    }
}
