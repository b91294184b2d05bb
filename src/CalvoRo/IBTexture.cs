/*
 * Holds the frames of one animation and picks which frame to draw. Looping animations derive the
 * frame from total game time, so calls at the same moment give the same frame. Play-once
 * animations advance one frame per getTexture(GameTime) call and stop on the last one, and
 * resetTimers rewinds them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ultima2D.CalvoRo
{
    /// <summary>
    /// An animation!
    /// </summary>
    public class IBTexture
    {
        List<Texture2D> textures;
        
        int frames;
        int playingFrame;
        string name;
        /// <summary>
        /// Milliseconds each frame is shown; zero or less keeps the current frame, which for a new
        /// instance is frame 0.
        /// </summary>
        double frameRate;
        bool loopStatus;
        /// <summary>
        /// Set at the start and on reset, so the first play-once call shows frame 0 before any
        /// advance.
        /// </summary>
        bool startFrame;

        public IBTexture(string textureName, List<Texture2D> t, double rate, bool loopStatus)
        {
            textures = t;
            frames = textures.Count;
            name = textureName;
            loopStatus = false;
            frameRate = rate;
            playingFrame = 0;
            //This means it'll run once
            startFrame = true;
        }

        public IBTexture(string textureName, List<Texture2D> t, double rate)
        {
            textures = t;
            frames = textures.Count;
            name = textureName;
            loopStatus = true;
            frameRate = rate;
            playingFrame = 0;
        }

        public IBTexture(string textureName, Texture2D t)
        {
            textures = new List<Texture2D>();
            textures.Add(t);
            frames = textures.Count;
            name = textureName;
            frameRate = 0;
            playingFrame = 0;
        }

        public Texture2D getTexture(GameTime gameTime)
        {
            if (frameRate > 0)
            {
                if (loopStatus)
                {
                    // Example: frameRate 100 with 4 frames at 1250 ms gives 12 % 4, which is frame
                    // 0.
                    playingFrame = (Int32)(gameTime.TotalGameTime.TotalMilliseconds / frameRate) % frames;
                }
                else
                {
                    // Steps by call count, not elapsed time, and holds the last frame once it is
                    // reached.
                    if (playingFrame < frames - 1 && !startFrame)
                    {
                        playingFrame++;
                    }
                    else
                    {
                        startFrame = false;
                    }
                }
            }
            return textures[playingFrame];
        }

        public void resetTimers()
        {
            startFrame = true;
            playingFrame = 0;
        }

        public Texture2D getTexture()
        {
            return textures[playingFrame];
        }

    }
}
