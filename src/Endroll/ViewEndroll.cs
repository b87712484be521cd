/*
 * Scrolls an end-credits object upward each frame, then fades the music out and loads another
 * scene. Start picks the background sprite and music clip by isHappy and plays the music. Update
 * moves the transform up at textScrollSpeed screen heights per second until its y passes
 * limitPosition screen heights. From then on isStopEndroll stays true, so each frame lowers the
 * volume, and a coroutine started once waits five seconds and loads the scene named in `scene`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Endroll
{
    public class ViewEndroll : MonoBehaviour
    {
        private bool IsFadeOut = true;
        private bool isStopEndroll = false;
        private Coroutine endRollCoroutine;
        public float textScrollSpeed;
        public float limitPosition;
        public string scene;
        public bool isHappy;

        public Image backGround;
        public Sprite happyImage;
        public Sprite badImage;
        public AudioSource bgm;
        public AudioClip happyBgm;
        public AudioClip badBgm;

        // Start is called before the first frame update
        void Start()
        {
            if(this.isHappy)
            {
                this.backGround.sprite = this.happyImage;
                this.bgm.clip = this.happyBgm;
            }
            else
            {
                this.backGround.sprite = this.badImage;
                this.bgm.clip = this.badBgm;
            }
            this.bgm.Play();

        }

        // Update is called once per frame
        void Update()
        {
            if (this.isStopEndroll)
            {
                this.FadeOut();
                if (this.endRollCoroutine == null)
                {
                    // endRollCoroutine is null only until it is first set, so the scene change is
                    // scheduled once.
                    this.endRollCoroutine = StartCoroutine(this.GoToNextScene());
                }
            }
            else
            {
                // Both the position and the limit scale with Screen.height; for example,
                // limitPosition 1.5 on a 1080-pixel-high screen stops scrolling once y passes
                // 1620.
                if (this.transform.position.y <= this.limitPosition * Screen.height)
                {
                    this.transform.position = new Vector2(this.transform.position.x, (this.transform.position.y + this.textScrollSpeed * Screen.height * Time.deltaTime));
                }
                else
                {
                    this.isStopEndroll = true;
                }
            }
            
        }

        private IEnumerator GoToNextScene()
        {
            yield return new WaitForSeconds(5);
            this.StopCoroutine(this.endRollCoroutine);
            SceneManager.LoadScene(this.scene);
            yield return null;

        }

        public void FadeOut()
        {
            if (this.IsFadeOut)
            {
                //フェードアウト
                this.bgm.volume = this.bgm.volume - 0.5f * Time.deltaTime;
                // Volume drops by 0.5 per second, so it falls from 1 to 0 in about two seconds;
                // once it reads zero the flag stops further changes.
                if (this.bgm.volume == 0.0f)
                {
                    this.IsFadeOut = false;
                }
            }

        }
    }
}
