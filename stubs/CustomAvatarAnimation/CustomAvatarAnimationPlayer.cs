// Replacement for the player of the custom avatar animations that the game took from outside the
// project: it plays a CustomAvatarAnimationData's keyframes as an IAvatarAnimation. Written from
// the game's callers (Player).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace CustomAvatarAnimation
{
    public class CustomAvatarAnimationPlayer : IAvatarAnimation
    {
        private readonly TimeSpan length;
        private readonly List<Keyframe> keyframes;
        private readonly List<ExpressionKeyframe> expressionKeyframes;
        private readonly Matrix[] boneTransforms;
        private TimeSpan currentPosition;
        private AvatarExpression expression;

        /// <summary>
        /// The name only labels the motion in its data.
        /// </summary>
        public CustomAvatarAnimationPlayer(string name, TimeSpan length,
            List<Keyframe> keyframes, List<ExpressionKeyframe> expressionKeyframes)
        {
            this.length = length;
            this.keyframes = keyframes;
            this.expressionKeyframes = expressionKeyframes;
            boneTransforms = new Matrix[AvatarRenderer.BoneCount];
            BoneTransforms = new ReadOnlyCollection<Matrix>(boneTransforms);
            CurrentPosition = TimeSpan.Zero;
        }

        public TimeSpan Length
        {
            get { return length; }
        }

        /// <summary>
        /// Setting the position poses the bones and the face for it.
        /// </summary>
        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;
                Pose();
            }
        }

        public ReadOnlyCollection<Matrix> BoneTransforms { get; private set; }

        public AvatarExpression Expression
        {
            get { return expression; }
        }

        /// <summary>
        /// Moves the position on; with loop it wraps at the length, without it stops there.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            TimeSpan position = currentPosition + elapsedAnimationTime;
            if (position >= length)
            {
                if (loop && length > TimeSpan.Zero)
                {
                    position = new TimeSpan(position.Ticks % length.Ticks);
                }
                else
                {
                    position = length;
                }
            }
            CurrentPosition = position;
        }

        /// <summary>
        /// Each bone takes the transform of its last keyframe at or before the position; a bone
        /// without one stays at identity. The face is that of the last expression keyframe.
        /// </summary>
        private void Pose()
        {
            for (int i = 0; i < boneTransforms.Length; i++)
            {
                boneTransforms[i] = Matrix.Identity;
            }
            foreach (Keyframe keyframe in keyframes)
            {
                if (keyframe.Time > currentPosition)
                {
                    break;
                }
                boneTransforms[keyframe.Bone] = keyframe.Transform;
            }

            expression = new AvatarExpression();
            foreach (ExpressionKeyframe keyframe in expressionKeyframes)
            {
                if (keyframe.Time > currentPosition)
                {
                    break;
                }
                expression = keyframe.Expression;
            }
        }
    }
}
