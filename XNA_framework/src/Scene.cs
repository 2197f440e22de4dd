/*
 * Defines the common base for game scenes: subclasses supply content loading, unloading and sprite
 * drawing, and may override Initialize, Draw and Calculate. Calculate reports each frame whether
 * the scene continues. When the gamer recorded in the SceneManager's GamerTagManager is no longer
 * signed in as expected, it returns SignInStatusChanged once and sets errorFlag, after which every
 * call returns EndScene. SceneManager must be assigned before Calculate runs, since the check
 * reads through it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;



namespace XNA_framework
{
    abstract class Scene
    {
        #region Public properties

        public string SceneName
        {
            get { return sceneName; }
        }
        protected string sceneName;

        public SceneManager SceneManager
        {
            get { return sceneManager; }
            set { sceneManager = value; }
        }
        protected SceneManager sceneManager;

        #endregion

        #region Protected members

        /// <summary>
        /// Once true, Calculate returns EndScene without checking sign-in again; being protected,
        /// subclasses can also set it to end the scene.
        /// </summary>
        protected bool errorFlag;

        #endregion


        #region Public methods

        public virtual void Initialize() { }

        public abstract void LoadContent();
        public abstract void UnloadContent();

        public virtual SceneNumber Calculate()
        {
            SceneNumber returnValue = SceneNumber.Continue;

            if (errorFlag == true)
            {
                returnValue = SceneNumber.EndScene;
            }
            else if (CheckSignInStatusChanged() == true)
            {
                errorFlag = true;
                returnValue = SceneNumber.SignInStatusChanged;
            }

            return returnValue;
        }

        #endregion


        #region Private methods

        // Check sign-in status
        // return value : true is error
        private bool CheckSignInStatusChanged()
        {
            Boolean result = false;

            // With no gamer recorded there is nothing to compare, so no change is reported.
            if (sceneManager.GamerTagManager.GamerInfo == null)
            {
                return result;
            }

            // Check gamer of the GamerTag again
            if (sceneManager.GamerTagManager.GamerInfo.IsGuest == false)    
            {
                int i = 0;
                for ( ; i < SignedInGamer.SignedInGamers.Count; i++)
                {
                    if (SignedInGamer.SignedInGamers[i].Gamertag == sceneManager.GamerTagManager.GamerInfo.Gamer.Gamertag)
                    {
                        break;
                    }
                }
                // Reaching the end of the loop means no signed-in gamer has the recorded Gamertag,
                // so that profile is no longer signed in.
                if (i == SignedInGamer.SignedInGamers.Count)
                {
                    result = true;
                }
            }
            else    // gamer is guest
            {
                foreach (SignedInGamer signedInGamer in SignedInGamer.SignedInGamers)
                {
                    // For a guest, a signed-in profile now on the guest's PlayerIndex counts as a
                    // change.
                    if (signedInGamer.PlayerIndex == sceneManager.GamerTagManager.GamerInfo.PlayerIndex)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        #endregion


        #region Draw

        /// <summary>
        /// Draw textures assembled to sprite batch
        /// </summary>
        public abstract void DrawSprite();
        
        public virtual void Draw() { }

        #endregion
    }
}
