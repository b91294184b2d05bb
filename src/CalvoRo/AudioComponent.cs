/*
 * Wraps the XACT audio pipeline as a game component. Initialize loads the engine, wave bank and
 * sound bank from fixed content paths, and Update pumps the engine once per frame. PlayCue,
 * StopCue and GetCue look cues up by name in the sound bank. Initialize must run before any cue
 * call, because the bank fields stay null until it does.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;


namespace Ultima2D.CalvoRo
{
    public class AudioComponent : GameComponent
    {
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;
        // The cue each name last started, for StopCue.
        Dictionary<string, Cue> playing = new Dictionary<string, Cue>();

        public AudioComponent(Game game) : base(game) { }

        public override void Initialize()
        {

            audioEngine = new AudioEngine(@"Content\Ultima\Media\Sounds\spaceballs.xgs");
            waveBank = new WaveBank(audioEngine, @"Content\Ultima\Media\Sounds\spaceballsWaveBank.xwb");
            if (waveBank != null)
            { 
                 soundBank = new SoundBank(audioEngine,@"Content\Ultima\Media\Sounds\spaceballsSoundBank.xsb");
            }
            
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
             audioEngine.Update();
            base.Update(gameTime);
           
        }

        public void PlayCue(string cue)
        {
           Cue tcue = soundBank.GetCue(cue);
           tcue.Play();
           // A second PlayCue with the same name overwrites this entry, so StopCue then stops only
           // the newest instance and earlier ones keep playing.
           playing[cue] = tcue;
        }

        public void StopCue(string cue)
        {
            Cue tcue;
            if (playing.TryGetValue(cue, out tcue))
                tcue.Stop(Microsoft.Xna.Framework.Audio.AudioStopOptions.AsAuthored);
        }

        public Cue GetCue(string cue)
        {
            // Cues handed out here are not recorded in playing, so StopCue cannot stop them.
            return soundBank.GetCue(cue);
        }

    }
}
