/*
 * Trigger on one pan of the Timbangan balance: while the player stands on it the pans see-saw and
 * the shared gears turn, and when the player leaves, both pans ease back to rest. Each instance
 * has its own active flags, but all of them move the same pans and gears through
 * Timbangan.instance.
 */
using UnityEngine;
using DG.Tweening;

public class TimbanganColider : MonoBehaviour
{
    /// <summary>
    /// Which pan this trigger belongs to; stepping on it lowers that pan.
    /// </summary>
    public bool isLeft;
    public bool isLeftActive;
    public bool isRightActive;

    /// <summary>
    /// Gears turn 2 degrees per physics step, positive while the left pan sinks and negative while
    /// the right one does.
    /// </summary>
    void FixedUpdate()
    {
        if(isLeftActive){
            Timbangan.instance.gearKiri.transform.eulerAngles = new Vector3(
                Timbangan.instance.gearKiri.transform.eulerAngles.x, 
                Timbangan.instance.gearKiri.transform.eulerAngles.y,
                 Timbangan.instance.gearKiri.transform.eulerAngles.z + 2
            );
            Timbangan.instance.gearKanan.transform.eulerAngles = new Vector3(
                Timbangan.instance.gearKanan.transform.eulerAngles.x, 
                Timbangan.instance.gearKanan.transform.eulerAngles.y,
                 Timbangan.instance.gearKanan.transform.eulerAngles.z + 2
            );
        }else if(isRightActive){
            Timbangan.instance.gearKiri.transform.eulerAngles = new Vector3(
                Timbangan.instance.gearKiri.transform.eulerAngles.x, 
                Timbangan.instance.gearKiri.transform.eulerAngles.y,
                 Timbangan.instance.gearKiri.transform.eulerAngles.z - 2
            );
            Timbangan.instance.gearKanan.transform.eulerAngles = new Vector3(
                Timbangan.instance.gearKanan.transform.eulerAngles.x, 
                Timbangan.instance.gearKanan.transform.eulerAngles.y,
                 Timbangan.instance.gearKanan.transform.eulerAngles.z - 2
            );
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Stops a running return tween so it does not fight the manual stepping in
            // OnTriggerStay2D.
            Timbangan.instance.timbanganKiri.transform.DOKill();
            Timbangan.instance.timbanganKanan.transform.DOKill();
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Pans only move while the player stands on the floor, not while jumping or falling.
            if(CharManager.instance.platform.isOnFloor && !CharManager.instance.platform.isFalling && !CharManager.instance.platform.isJumping){
                // Each stay call shifts the pans 0.05 units in opposite directions until either
                // pan is 2.3 above its rest. Starting from rest that is about 46 calls (2.3 /
                // 0.05), after which both flags are cleared and the gears stop.
                if(Timbangan.instance.timbanganKiri.transform.position.y < Timbangan.instance.kiriPosInitY + 2.3f && Timbangan.instance.timbanganKanan.transform.position.y < Timbangan.instance.kananPosInitY + 2.3f){
                    if(isLeft){
                        isLeftActive = true;

                        Timbangan.instance.timbanganKiri.transform.position = 
                        new Vector2(
                            Timbangan.instance.timbanganKiri.transform.position.x, 
                            Timbangan.instance.timbanganKiri.transform.position.y - 0.05f);

                        Timbangan.instance.timbanganKanan.transform.position = 
                        new Vector2(
                            Timbangan.instance.timbanganKanan.transform.position.x, 
                            Timbangan.instance.timbanganKanan.transform.position.y + 0.05f);
                    }else{
                        isRightActive = true;
                        Timbangan.instance.timbanganKiri.transform.position = 
                        new Vector2(
                            Timbangan.instance.timbanganKiri.transform.position.x, 
                            Timbangan.instance.timbanganKiri.transform.position.y + 0.05f);

                        Timbangan.instance.timbanganKanan.transform.position = 
                        new Vector2(
                            Timbangan.instance.timbanganKanan.transform.position.x, 
                            Timbangan.instance.timbanganKanan.transform.position.y - 0.05f);
                    }
                }
                else{
                    isLeftActive = false;
                    isRightActive = false;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            //apabila collider berat dimatikan, maka berat akan kembali ke posisi semula
            Timbangan.instance.timbanganKiri.transform.DOMoveY(Timbangan.instance.kiriPosInitY, 1).SetSpeedBased();
            Timbangan.instance.timbanganKanan.transform.DOMoveY(Timbangan.instance.kananPosInitY, 1).SetSpeedBased()
                .OnComplete(() => { isLeftActive = false; isRightActive = false; });
            // Meanwhile the flags are swapped so the gears spin back the other way while the pans
            // return; when neither flag was set, left is chosen.
            if(isLeftActive){
                isLeftActive = false;
                isRightActive = true;
            }else{
                isLeftActive = true;
                isRightActive = false;
            }
        }
    }
}
