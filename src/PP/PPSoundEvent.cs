/*
 * Plays an event's audio clip once its elapsed time passes the event start time, using an
 * AudioListener shared by every instance and found or created on first initialization.
 * OnInitialize and OnReset zero the timer and clear the trigger flag. OnUpdate adds delta time,
 * plays the clip the first time the start time is exceeded and, for looping clips, stops the
 * event's own source once the end time is exceeded.
 */
using System;
using UnityEngine;

namespace PP
{
    /** 
     * @brief 播放音效的事件
     * 
     * */
	public class PPSoundEvent:PPEvent 
	{
        /// 全局唯一的listener（一般是摄像机），播放sound时attach到此listener上
        static AudioListener s_Listener;

        /// 正在播放的声音
        protected AudioSource _source;
        /// 已播放时间
        protected float _elapsedTime;
        /// 是否已触发
        protected bool _triggered;

        public PPSoundEvent(EventData data, PhantomParticle pp) : base(data, pp)
        {
        }

        public override void OnInitialize()
        {
            if (s_Listener == null)
            {
                // Lookup order is any existing AudioListener, then the main camera, then any
                // camera; if no camera is found s_Listener stays null.
                s_Listener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
                if (s_Listener == null)
                {
                    Camera camera = Camera.main;
                    if (camera == null)
                    {
                        // fallback 
                        camera = UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;
                    }

                    if (camera != null)
                    {
                        s_Listener = camera.gameObject.AddComponent<AudioListener>();
                    }
                }
            }
            _elapsedTime = 0;
            _triggered = false;
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        protected AudioSource PlaySound(AudioClip clip, float volume, float pitch)
        {
            // With sound disabled in config nothing plays and the caller receives null instead of
            // a source.
            if (!PPConfig.PlaySound)
            {
                return null;
            }

            // One-shot sound events share this single source on the listener object.
            AudioSource source = s_Listener.GetComponent<AudioSource>();
            if (source == null)
            {
                source = s_Listener.gameObject.AddComponent<AudioSource>();
            }
            // A looping sound plays on a source of its own, so one-shot sounds neither change its
            // loop and pitch nor stop with it.
            if (_eventData.IsSoundLoop)
            {
                if (_source == null)
                {
                    _source = s_Listener.gameObject.AddComponent<AudioSource>();
                }
                source = _source;
            }
            // Zero pan, spread and spatial blend make the clip play as plain 2D audio, independent
            // of the listener's position.
            source.pitch = pitch;
            source.panStereo = 0;
            source.spread = 0;
            source.spatialBlend = 0;

            source.loop = _eventData.IsSoundLoop;
            if (!_eventData.IsSoundLoop)
            {
                source.PlayOneShot(clip, volume);
            }
            else
            {
                source.clip = clip;
                source.volume = volume;
                source.Play();
            }
             
            return source;
        }

        public override void OnReset()
        {
            _elapsedTime = 0;
            _triggered = false;
        }

        /// <summary>
        /// 更新播放时间
        /// </summary>
        public override void OnUpdate(float deltaTime)
        {
            _elapsedTime += deltaTime;
            if (_eventData.IsSoundLoop && _triggered && _elapsedTime > _eventData.EndTime)
            {
                if (_source != null)
                {
                    _source.Stop();
                }
                // Resetting the timer to -1 makes time run past the end again before this branch
                // repeats, and _triggered stays true, so the clip cannot replay until OnReset.
                _elapsedTime = -1;
                return;
            }
            // The comparison is strict, so with StartTime 0 the clip plays on the first update
            // that has a positive delta time.
            if (_elapsedTime > _eventData.StartTime && !_triggered)
            {
                PlaySound(_eventData.Clip, _eventData.Volume, _eventData.Pitch);
                _triggered = true;
                return;
            }
        }
    }

}
