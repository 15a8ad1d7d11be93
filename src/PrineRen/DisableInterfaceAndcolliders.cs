/*
 * Checks every frame which attachment mounts of a handgun are filled and gates its parts on them.
 * With no magazine-latch attachment, the magazine is ejected. The spring collider follows the
 * barrel mount. The slide collider needs barrel, spring, lever, hammer, hammer stop and slide
 * release all present. The safety collider follows the slide mount. If the slide, trigger, trigger
 * guard or safety mount is empty, the safety is forced on and its visual rotation is reset.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class DisableInterfaceAndcolliders : MonoBehaviour
    {
        public Handgun gun;
        public GameObject safetyrot;
        //マガジンラッチレバー
        public FVRFireArmAttachmentMount maglatch;
        //バレル、スプリング
        public FVRFireArmAttachmentMount barrel;
        public FVRFireArmAttachmentMount spring;
        //スライド、フレーム、
        public FVRFireArmAttachmentMount slide;
        //トリガーブロック、トリガーガード、セーフティ
        public FVRFireArmAttachmentMount trigger;
        public FVRFireArmAttachmentMount triggerguard;
        public FVRFireArmAttachmentMount safety;
        /// <summary>
        /// レバー、ハンマー、ハンマーストッパー、スライドリリース
        /// </summary>
        public FVRFireArmAttachmentMount lever;
        public FVRFireArmAttachmentMount hammer;
        public FVRFireArmAttachmentMount hammerstop;
        public FVRFireArmAttachmentMount sliderelease;

        public Collider safetycol;
        public Collider springcol;
        public Collider slidecol;

        void Start()
        {

        }
        void Update()
        {
            if (!maglatch.HasAttachmentsOnIt())
            {
                // This runs on every frame while the latch mount is empty, so any magazine
                // inserted then is ejected on the next Update.
                gun.EjectMag();

            }

            if (barrel.HasAttachmentsOnIt())
            {
                springcol.enabled = true;
            }
            else if (!barrel.HasAttachmentsOnIt())
            {
                springcol.enabled = false;
            }


            if (barrel.HasAttachmentsOnIt() && spring.HasAttachmentsOnIt()
                && lever.HasAttachmentsOnIt() && hammer.HasAttachmentsOnIt()
                && hammerstop.HasAttachmentsOnIt() && sliderelease.HasAttachmentsOnIt())
            {
                slidecol.enabled = true;
            }
            else if (!barrel.HasAttachmentsOnIt() || !spring.HasAttachmentsOnIt()
                || !lever.HasAttachmentsOnIt() || !hammer.HasAttachmentsOnIt()
                || !hammerstop.HasAttachmentsOnIt() || !sliderelease.HasAttachmentsOnIt())
            {
                // This branch is taken when any one of the six mounts is empty, because its test
                // is the exact negation of the one above.
                slidecol.enabled = false;
            }

            if (slide.HasAttachmentsOnIt())
            {
                safetycol.enabled = true;
            }
            else if (!slide.HasAttachmentsOnIt())
            {
                safetycol.enabled = false;
            }

            if (!slide.HasAttachmentsOnIt() || !trigger.HasAttachmentsOnIt() || !triggerguard.HasAttachmentsOnIt() || !safety.HasAttachmentsOnIt())
            {
                // Nothing here clears m_isSafetyEngaged, so filling the mounts again leaves the
                // safety as it is.
                gun.m_isSafetyEngaged = true;
                safetyrot.transform.localEulerAngles = new Vector3(0f,0f,0f);
            }
        }
    }


}
