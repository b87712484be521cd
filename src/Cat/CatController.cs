/*
 * Shows one sprite from a serialized list on this object's SpriteRenderer, fades its alpha in or
 * out with coroutines, and places it just above a world point facing the camera. Awake caches the
 * renderer, clears the sprite and sets alpha to zero at once, so the object starts hidden. Callers
 * then pick an image with ChangeImage and run FadeIn through StartCoroutine. Every method uses the
 * renderer cached in Awake, so Awake must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Cat{
    public class CatController : MonoBehaviour
    {
        [SerializeField] private List<Sprite> sprites = new List<Sprite>();
        private SpriteRenderer spriteRenderer;

        private void Awake()
        {
            this.spriteRenderer = this.GetComponent<SpriteRenderer>();
            this.ChangeImage(-1);
            StartCoroutine(this.FadeOut(0));
        }

        /// <summary>
        /// 画像を変更(画像名とかで指定するとこんかんする)
        /// </summary>
        /// <param name="index"></param>
        public void ChangeImage(int index){
            // Any index outside the list, including the -1 that Awake passes, clears the sprite
            // instead of throwing.
            if(index < 0 || index >= this.sprites.Count){
                this.spriteRenderer.sprite = null;
                return;
            }

            this.spriteRenderer.sprite = this.sprites[index];
        }

        /// <summary>
        /// 画像をフェードイン(すでに表示しているときは何もしない)
        /// </summary>
        /// <param name="time">フェードにかける時間</param>
        public IEnumerator FadeIn(float time){
            // Color is a struct, so the local copy is changed and then written back to the
            // renderer.
            var col = this.spriteRenderer.color;

            if(time <= 0){
                col.a = 1;
                this.spriteRenderer.color = col;
                yield break;
            }

            // t grows by the share of the fade time that passed this frame; for example, with time
            // 2 at 60 fps it adds about 0.0083 a frame, so the fade takes about 120 frames.
            for(var t = 0f;t <= 1;t += Time.deltaTime / time){
                col.a = t;
                this.spriteRenderer.color = col;
                yield return null;
            }
            // t usually overshoots past 1, so alpha is set to exactly 1 afterwards.
            col.a = 1;
            this.spriteRenderer.color = col;
        }

        /// <summary>
        /// 画像をフェードアウト(だいたいFadeInの逆)
        /// </summary>
        /// <param name="time">フェードにかける時間</param>
        public IEnumerator FadeOut(float time){
            var col = this.spriteRenderer.color;

            if(time <= 0){
                col.a = 0;
                this.spriteRenderer.color = col;
                yield break;
            }

            // Mirrors FadeIn: alpha runs from 1 down toward 0 at the same rate, and then it is set
            // to exactly 0.
            for(var t = 0f;t <= 1;t += Time.deltaTime / time){
                col.a = 1 - t;
                this.spriteRenderer.color = col;
                yield return null;
            }
            col.a = 0;
            this.spriteRenderer.color = col;
        }

        /// <summary>
        /// キャラクターを移動
        /// </summary>
        /// <param name="target">移動先のワールド座標</param>
        /// <param name="moveTime">移動時間</param>
        public void Move(Vector3 target, float moveTime = 0){
            // The object is placed 0.35 units above the given point on y.
            target.y += 0.35f;

            //目的地へ即移動
            if(moveTime <= 0f){
                this.transform.position = target;
                // Looking at a point one camera-forward step ahead turns the object to face the
                // same way as the camera, so a flat sprite is seen head-on.
                this.transform.LookAt(this.transform.position + Camera.main.transform.forward);
                return;
            }

            //目的地へ移動
            this.transform.position = target;
            // With a positive moveTime the object is still placed at once and turned the same way
            // as in the branch above.
            this.transform.LookAt(this.transform.position + Camera.main.transform.forward);
        }
    }
}
