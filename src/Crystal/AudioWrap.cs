/*
 * Static helpers that create AudioSources and play, pause, stop or fade them. Every call that can
 * start sound first checks the mute flag for its category, so a muted category makes the call do
 * nothing. Stop and Pause skip that check, so sound can always be silenced. The two fade methods
 * are coroutines: they change volume once per frame and must be run through StartCoroutine.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Assertions;
using System.Collections;

namespace Crystal {
    /// <summary>
    /// Static audio utility method wrapper. Can check if a category of audio is muted before proceeding.
    /// </summary>
    public static class AudioWrap {
        /// <summary>
        /// Music muted or not.
        /// </summary>
        public static bool MuteMusic;
        /// <summary>
        /// Sfx muted or not.
        /// </summary>
        public static bool MuteSfx;

        /// <summary>
        /// Adds a source that stays silent until one of the Play helpers is called, because
        /// playOnAwake is off. It uses linear rolloff between minDist and maxDist. With the default
        /// spatialBlend of 0 the source is fully 2D, so those distances only matter once the blend
        /// is raised.
        /// </summary>
        public static AudioSource AddSource( GameObject obj, AudioMixerGroup mixGroup = null,
            float minDist = 1f, float maxDist = 500f, float spatialBlend = 0f, float volume = 1f,
            float doppler = 1f ) {
            AudioSource src = obj.AddComponent<AudioSource>();
            src.playOnAwake = false;
            src.outputAudioMixerGroup = mixGroup;
            src.minDistance = minDist;
            src.maxDistance = maxDist;
            src.rolloffMode = AudioRolloffMode.Linear;
            src.spatialBlend = spatialBlend;
            src.volume = volume;
            src.dopplerLevel = doppler;
            return src;
        }

        /// <summary>
        /// Starts the clip at volume 0 and ramps it linearly to 1: with fadeTime 2, volume is 0.25
        /// after 0.5 s. It ends at exactly 1 whatever volume the source had before. A muted
        /// category, a null source or a null clip ends the coroutine at once. A fadeTime of 0 or
        /// less plays at the current volume.
        /// </summary>
        public static IEnumerator FadeIn( AudCat cat, AudioSource src, AudioClip clip, bool loop, float fadeTime ) {
            if ( !GetMute( cat ) && src != null && clip != null ) {
                if ( fadeTime > 0f ) {
                    src.volume = 0f;
                    Play( cat, src, clip, loop );

                    float elapsed = 0f;
                    while ( elapsed < fadeTime ) {
                        yield return null;
                        elapsed += Time.deltaTime;
                        src.volume = elapsed / fadeTime;
                    }
                    src.volume = 1f;
                } else
                    Play( cat, src, clip, loop );
            }
        }

        /// <summary>
        /// Ramps volume from 1 down to 0 over fadeTime, then stops the source. It resets volume to
        /// 1 so the next Play on this source is audible. This method takes no category because
        /// stopping never checks mute.
        /// </summary>
        public static IEnumerator FadeOut( AudioSource src, float fadeTime ) {
            if ( src != null ) {
                if ( fadeTime > 0f ) {
                    float elapsed = 0f;
                    while ( elapsed < fadeTime ) {
                        yield return null;
                        elapsed += Time.deltaTime;
                        src.volume = ( fadeTime - elapsed ) / fadeTime;
                    }
                    Stop( src );
                    src.volume = 1f;
                } else
                    Stop( src );
            }
        }

        /// <summary>
        /// Only Music and Sfx can be muted; any other category always counts as unmuted.
        /// </summary>
        static bool GetMute( AudCat cat ) {
            return cat == AudCat.Music ? MuteMusic : cat == AudCat.Sfx ? MuteSfx : false;
        }

        /// <summary>
        /// This overload leaves the source's existing loop setting unchanged.
        /// </summary>
        public static void Play( AudCat cat, AudioSource src, AudioClip clip ) {
            if ( !GetMute( cat ) && src != null && clip != null ) {
                src.clip = clip;
                src.Play();
            }
        }

        public static void Play( AudCat cat, AudioSource src, AudioClip clip, bool loop ) {
            if ( !GetMute( cat ) && src != null && clip != null ) {
                src.clip = clip;
                src.loop = loop;
                src.Play();
            }
        }

        /// <summary>
        /// Plays whatever clip is already assigned to the source, after the given delay.
        /// </summary>
        public static void PlayDelayed( AudCat cat, AudioSource src, float delay ) {
            if ( !GetMute( cat ) && src != null ) {
                src.PlayDelayed( delay );
            }
        }

        public static void PlayOneShot( AudCat cat, AudioSource src, AudioClip clip, float volScale = 1f ) {
            if ( !GetMute( cat ) && src != null && clip != null ) {
                src.PlayOneShot( clip, volScale );
            }
        }

        /// <summary>
        /// The time is on Unity's audio DSP clock, not game time.
        /// </summary>
        public static void PlayScheduled( AudCat cat, AudioSource src, double time ) {
            if ( !GetMute( cat ) && src != null ) {
                src.PlayScheduled( time );
            }
        }

        public static void PlayClipAtPoint( AudCat cat, AudioClip clip, Vector3 pos, float vol = 1f ) {
            if ( !GetMute( cat ) && clip != null ) {
                AudioSource.PlayClipAtPoint( clip, pos, vol );
            }
        }

        public static void Pause( AudioSource src ) {
            if ( src != null ) {
                src.Pause();
            }
        }

        public static void Stop( AudioSource src ) {
            if ( src != null ) {
                src.Stop();
            }
        }

        /// <summary>
        /// Unlike Pause, this checks mute, so a source paused while its category is muted stays
        /// paused.
        /// </summary>
        public static void UnPause( AudCat cat, AudioSource src ) {
            if ( !GetMute( cat ) && src != null ) {
                src.UnPause();
            }
        }
    }
}
