/*
 * Keeps a fixed pool of 24 avatar extras and one shared set of seven avatar animations, and
 * decides which extra is the target and which extras animate. Extras are created one at a time
 * through InitializeExtra, and the animations are built in LoadContent. Both must exist before
 * Update, Draw or UnloadContent run, because those methods walk every slot. SetTarget spreads the
 * target search over many calls, examining one extra per call. Update starts new animations only
 * while few are playing and rotates where its scan begins each frame, and Draw copies each extra's
 * playback position into the shared animation before rendering it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;



namespace XNA_framework
{
    /// <summary>
    /// Slots of the normal animations.
    /// </summary>
    enum NormalAnimationState
    {
        stand,
        walk,
        bravo,
        dance,
        sit
    }

    /// <summary>
    /// Slots of the contact animations, counted after the normal ones.
    /// </summary>
    enum ContactAnimationState
    {
        clap,
        salute
    }

    /// <summary>
    /// Values of Extra.TargetState.
    /// </summary>
    static class TargetStates
    {
        /// <summary>Available to become the target.</summary>
        public const int normal = 0;
    }

    class ExtraManager
    {
        /// <summary>
        /// Size of the extras array, so valid indices for InitializeExtra, targetNumber and the
        /// lists passed to Draw run from 0 to 23.
        /// </summary>
        private const int EXTRA_MAX = 24;
        /// <summary>
        /// Update starts new animations only while fewer than this many extras reported a playing
        /// animation.
        /// </summary>
        private const int ANIMATION_PLAYING_MAX = 2;
        Extra[] extras;

        public Extra[] Extras
        {
            get { return extras; }
        }
        /// <summary>
        /// Index into extras of the current target, read by TargetExtra; it stays 0 until SetTarget
        /// picks a target.
        /// </summary>
        int targetNumber;
        List<Int32> intoTargetCameraExtraNumber;


        #region Target setting members

        /// <summary>
        /// Next extra index that SetTarget examines; it runs from 0 to 24 and is reset once a
        /// choice is made.
        /// </summary>
        int targetSettingIndexNumber;
        /// <summary>
        /// Indices of eligible extras found at distance 15 or more during the current scan.
        /// </summary>
        List<Int32> targetCandidate;
        /// <summary>
        /// Largest distance below 15 seen so far in this scan, used to find the fallback target.
        /// </summary>
        float outOfCandidateDistanceMax;
        /// <summary>
        /// Index belonging to outOfCandidateDistanceMax.
        /// </summary>
        int outOfCandidateIndex;

        #endregion


        #region Animation members

        private const int NORMAL_ANIMATION_MAX = 5;
        private const int CONTACT_ANIMATION_MAX = 2;
        private const int ALL_ANIMATION_MAX = NORMAL_ANIMATION_MAX + CONTACT_ANIMATION_MAX;
        private AvatarAnimation[] animations;

        /// <summary>
        /// Number of extras playing an animation. Update recounts it from every extra at the end of
        /// each frame, and SetAnimation adds one for each start in between.
        /// </summary>
        private int animationPlayingCount;
        /// <summary>
        /// Index where Update's next wrap-around scan begins, so extras later in the array also get
        /// the first chance to start an animation.
        /// </summary>
        private int startIndex;

        #endregion


        #region Public properties

        public Extra TargetExtra
        {
            get { return extras[targetNumber]; }
        }

        public int ExtraMax
        {
            get { return EXTRA_MAX; }
        }

        #endregion


        #region Constructor

        public ExtraManager()
        {
            // Slots stay null until InitializeExtra fills them, and all 24 must be filled before
            // UnloadContent, Update or Draw, which touch every slot.
            extras = new Extra[EXTRA_MAX];
            targetNumber = 0;
            intoTargetCameraExtraNumber = new List<Int32>();
            intoTargetCameraExtraNumber.Clear();

            InitializeTargetSettingMembers();

            animationPlayingCount = 0;
            startIndex = 0;
        }

        #endregion


        /// <summary>
        /// Slots 0..4 are indexed by NormalAnimationState and slots 5..6 by NORMAL_ANIMATION_MAX
        /// plus ContactAnimationState. Extras store these slot numbers in AnimationNumber.
        /// </summary>
        public void LoadContent()
        {
            animations = new AvatarAnimation[ALL_ANIMATION_MAX];

            animations[(int)NormalAnimationState.stand] = new AvatarAnimation(AvatarAnimationPreset.MaleSurprised);
            animations[(int)NormalAnimationState.walk] = new AvatarAnimation(AvatarAnimationPreset.MaleIdleLookAround);
            animations[(int)NormalAnimationState.bravo] = new AvatarAnimation(AvatarAnimationPreset.MaleYawn);
            animations[(int)NormalAnimationState.dance] = new AvatarAnimation(AvatarAnimationPreset.MaleLaugh);
            animations[(int)NormalAnimationState.sit] = new AvatarAnimation(AvatarAnimationPreset.FemaleIdleShiftWeight);
            animations[NORMAL_ANIMATION_MAX + (int)ContactAnimationState.clap] = new AvatarAnimation(AvatarAnimationPreset.FemaleLaugh);
            animations[NORMAL_ANIMATION_MAX + (int)ContactAnimationState.salute] = new AvatarAnimation(AvatarAnimationPreset.FemaleIdleLookAround);
        }

        public void UnloadContent()
        {
            foreach (Extra extra in extras)
            {
                extra.UnloadContent();
            }

            foreach (AvatarAnimation animation in animations)
            {
                if (animation != null)
                {
                    animation.Dispose();
                }
            }
        }

        private void InitializeTargetSettingMembers()
        {
            targetSettingIndexNumber = 0;
            targetCandidate = new List<Int32>();
            targetCandidate.Clear();
            // Because this starts at 0, a fallback extra must be strictly farther than 0, so an
            // eligible extra at exactly the given position is never recorded as fallback.
            outOfCandidateDistanceMax = 0;
            // EXTRA_MAX is out of range and marks that no fallback extra has been recorded.
            outOfCandidateIndex = EXTRA_MAX;
        }

        public void InitializeExtra(Int32 index, Vector3 position, double direction, Int32 mapIndex, Matrix projection)
        {
            // Create and initialize new extra object
            extras[index] = new Extra(index.ToString("00"), AvatarDescription.CreateRandom());
            // The projection is set only here, since the Draw methods set just World and View on
            // the renderer.
            extras[index].Renderer.Projection = projection;
            extras[index].Initialize(position, direction, mapIndex);
        }

        // Set target of extra
        // Extra that becomes target is chosen at random among target candidate extra members at least 15 away from camera
        // If target candidate extra member doesn't exist, target is the farthest extra member among the closer ones
        // If no extra member can become target, set target state of all extra members to can
        public bool SetTarget(Vector3 position)
        {
            // Returns true only on the call that finishes a scan and picks a target. With 24
            // extras, 24 calls each examine one extra and return false, and a 25th call decides.
            Boolean result = false;

            if (targetSettingIndexNumber < EXTRA_MAX)  // check the extra member all
            {
                if (extras[targetSettingIndexNumber].TargetState == TargetStates.normal)  // does the member become target candidate extra?
                {
                    Vector3 relativePos = extras[targetSettingIndexNumber].Position - position;
                    float length = relativePos.Length();
                    // Example: with eligible extras at distances 20, 8 and 12, the one at 20
                    // becomes a candidate and the one at 12 is recorded as fallback, but the
                    // random pick only sees the candidate.
                    if (length >= 15.0f)
                    {
                        targetCandidate.Add(targetSettingIndexNumber);  // register target candidate extra member
                    }
                    else if (length > outOfCandidateDistanceMax)
                    {
                        outOfCandidateDistanceMax = length;
                        outOfCandidateIndex = targetSettingIndexNumber;  // register farthest extra among the closer ones
                    }
                }

                targetSettingIndexNumber++;
            }
            else
            {
                if (targetCandidate.Count != 0)
                {
                    Random random = new Random();
                    int randomIndex = random.Next(targetCandidate.Count);
                    targetNumber = targetCandidate[randomIndex];  // set target number to random number from target candidate extra number
                    extras[targetNumber].SetTargetStateSetting();  // set target state setting target
                    result = true;
                }
                else if (outOfCandidateIndex < EXTRA_MAX)
                {
                    targetNumber = outOfCandidateIndex;  // set target number to register extra number
                    extras[targetNumber].SetTargetStateSetting();  // set target state setting target
                    result = true;
                }
                else
                {
                    foreach (Extra e in extras)
                    {
                        e.SetTargetStateCan();
                    }
                }

                // Clears the scan state so the next call starts again from extra 0 with no
                // candidates.
                InitializeTargetSettingMembers();
            }

            return result;
        }

        public void ChangeContactAnimation(GameTime gameTime)
        {
            // Seeding from the total game milliseconds means two generators created at the same
            // game time yield the same sequence.
            Random r = new Random((Int32)gameTime.TotalGameTime.TotalMilliseconds);
            // Adds NORMAL_ANIMATION_MAX to land in the contact slots. With 5 normal slots and 2
            // contact slots, the index is 5 or 6.
            Int32 index = r.Next(CONTACT_ANIMATION_MAX) + NORMAL_ANIMATION_MAX;

            // A target that is still playing was already counted, so one is taken off here and
            // SetAnimation adds one back, which keeps a replaced animation from being counted
            // twice.
            if (!TargetExtra.IsStopAnimation())
            {
                animationPlayingCount--;
            }

            SetAnimation(index, targetNumber);
        }

        private void SetAnimation(Int32 value, Int32 index)
        {
            // Passing the length of the shared slot lets the extra track when its own playback
            // ends; value must be a loaded slot from 0 to 6.
            extras[index].SetAnimation(value, animations[value].Length);
            animationPlayingCount++;
        }

        #region Update, Draw

        public void Update(GameTime gameTime)
        {
            // When the count from the previous frame is already at the limit, no animation starts
            // and this frame only advances the ones already playing.
            if (animationPlayingCount < ANIMATION_PLAYING_MAX)
            {
                Int32 animationState = 0;

                Random r = new Random((Int32)gameTime.TotalGameTime.TotalMilliseconds);
                if (TargetExtra.IsStopAnimation())
                {
                    // The target gets a 60 in 100 chance. Values 0 to 59 map by modulo 5 onto the
                    // normal slots, 12 values each; for example, 47 gives 47 % 5 = 2, the bravo
                    // slot.
                    animationState = r.Next(100);
                    if (animationState < 60)
                    {
                        SetAnimation(animationState % NORMAL_ANIMATION_MAX, targetNumber);
                    }
                }

                // Scans from startIndex to 23 and then from 0 to startIndex - 1, so each extra is
                // checked once per frame, wrapping around the array.
                Int32 i = startIndex;
                Int32 lastIndex = startIndex;
                for ( ; i < EXTRA_MAX; i++)
                {
                    // The limit can already be reached here by the target's start above, or by
                    // starts earlier in this loop.
                    if (animationPlayingCount == ANIMATION_PLAYING_MAX)
                    {
                        break;
                    }

                    if (extras[i].IsStopAnimation())
                    {
                        animationState = r.Next(100);
                        // Other extras get a 30 in 100 chance, and values 0 to 29 give six values
                        // per normal slot.
                        if (animationState < 30)
                        {
                            SetAnimation(animationState % NORMAL_ANIMATION_MAX, i);
                            // Records the position after the last extra started, which is where
                            // the next frame's scan begins; starting extra 23 gives 24, which is
                            // wrapped to 0 below.
                            lastIndex = i + 1;
                        }
                    }
                }

                if (lastIndex == EXTRA_MAX)
                {
                    lastIndex = 0;
                }

                i = 0;
                for ( ; i < startIndex; i++)
                {
                    if (animationPlayingCount == ANIMATION_PLAYING_MAX)
                    {
                        break;
                    }

                    if (extras[i].IsStopAnimation())
                    {
                        animationState = r.Next(100);
                        if (animationState < 30)
                        {
                            SetAnimation(animationState % NORMAL_ANIMATION_MAX, i);
                            lastIndex = i + 1;
                        }
                    }
                }

                // If nothing started, lastIndex still equals startIndex, so the scan start stays
                // the same.
                startIndex = lastIndex;
            }

            // The count is rebuilt from scratch: each extra whose UpdateAnimation returns true
            // counts as playing, replacing whatever SetAnimation added above.
            animationPlayingCount = 0;

            foreach (Extra extra in extras)
            {
                if (extra.UpdateAnimation(gameTime))
                {
                    animationPlayingCount++;
                }
            }
        }

        public void Draw(BoundingFrustum bf, Matrix viewMatrix)
        {
            foreach (var extra in extras)
            {
                // Extras whose BodyDraw lies outside the view frustum are skipped.
                if (bf.Intersects(extra.BodyDraw))
                {
                    // Rotation about Y by Direction comes before the translation, so the avatar
                    // turns in place and is then moved to Position.
                    extra.Renderer.World = Matrix.CreateRotationY((float)extra.Direction) * Matrix.CreateTranslation(extra.Position);
                    extra.Renderer.View = viewMatrix;
                    // Every extra on the same slot shares one animation object, so this extra's
                    // playback position is written in just before its bones and expression are
                    // read.
                    animations[extra.AnimationNumber].CurrentPosition = extra.CurrentPosition;
                    extra.Renderer.Draw(animations[extra.AnimationNumber].BoneTransforms, animations[extra.AnimationNumber].Expression);
                }
            }
        }

        public void Draw(List<Int32> list, Matrix viewMatrix)
        {
            // Draws exactly the listed extra indices without frustum culling, using the same
            // world, view and animation steps as the other Draw; every entry must be from 0 to 23.
            for (Int32 i = 0; i < list.Count; i++)
            {
                extras[list[i]].Renderer.World = Matrix.CreateRotationY((float)extras[list[i]].Direction) * Matrix.CreateTranslation(extras[list[i]].Position);
                extras[list[i]].Renderer.View = viewMatrix;
                animations[extras[list[i]].AnimationNumber].CurrentPosition = extras[list[i]].CurrentPosition;
                extras[list[i]].Renderer.Draw(animations[extras[list[i]].AnimationNumber].BoneTransforms, animations[extras[list[i]].AnimationNumber].Expression);
            }
        }

        #endregion
    }
}
