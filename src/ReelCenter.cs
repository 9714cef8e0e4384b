/*
 * Drives one spinning reel through three modes from its per-frame Update. While in Roll it turns
 * the object; once a stop has been requested, it waits until the reel's x angle enters one of the
 * windows tied to the requested stop number. It then snaps to that window's upper edge, plays the
 * reel sound and switches to Stop. Stop(number) is the entry point: it maps a 0–63 index through
 * Sorting to a stop number from 1 to 7 and raises stopFlag, which Update reads. Other code must
 * set mode to Roll, since Update itself only ever moves from Roll to Stop.
 */
using UnityEngine;

public class ReelCenter : MonoBehaviour {

    public enum Mode
    {
        Stay,
        Roll,
        Stop
    }
    /// <summary>
    /// Public so other scripts can start a spin by setting Roll; the only change Update makes is
    /// Roll to Stop when a window is hit.
    /// </summary>
    public Mode mode = Mode.Stay;
    
    /// <summary>
    /// Holds the output of Sorting, 1 to 7, or 0 when Sorting got an index outside 0–63; 0 matches
    /// no case in Update, so the reel keeps rolling.
    /// </summary>
    public int stopNumeber;
    /// <summary>
    /// Set by Stop and read only while rolling; Stay leaves it untouched, so a request made before
    /// the spin starts takes effect as soon as mode becomes Roll.
    /// </summary>
    public bool stopFlag = false;
    /// <summary>
    /// Played once per stop, in the same frame the rotation is snapped.
    /// </summary>
    public AudioSource reel;
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Nothing here moves mode out of Stay or Stop; leaving them is up to code that writes
        // mode.
        switch (mode)
        {
            // stop
            case Mode.Stay:
                break;

            //rotate
            case Mode.Roll:
                // Rotate works in local space by default and turns 300 degrees per second scaled
                // by frame time. At 60 fps that is 5 degrees per frame, so a 10-degree window is
                // seen in one or two frames. A frame longer than 1/30 s can step over a window
                // entirely, and the reel then carries on to the next matching window.
                transform.Rotate(Vector3.up * 300.0f * Time.deltaTime);
                if (stopFlag)
                {
                    // Each stop number owns two or four narrow windows on the x angle, paired
                    // about half a turn apart, so a match comes up at least twice per revolution.
                    // The checks run in order against the current transform, so after one snaps
                    // the rotation, the later checks in the same case see the snapped angle.
                    switch (stopNumeber)
                    {
                        case 1:
                            // Example: a frame that leaves x at 130 falls in the 126–136 window,
                            // so the rotation is set to (136, 0, 90), the sound plays and the reel
                            // enters Stop.
                            if ((transform.localEulerAngles.x >= 126.0f) && (transform.localEulerAngles.x <= 136.0f))
                            {
                                // Writes world rotation with y fixed at 0 and z at 90, replacing
                                // whatever orientation the spin produced rather than adjusting it.
                                transform.rotation = Quaternion.Euler(new Vector3(136.0f, 0.0f, 90.0f));
                                reel.Play();
                                // Rotation and window checks end from the next frame on; the
                                // remaining checks in this case still run in this frame.
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 306.0f) && (transform.localEulerAngles.x <= 316.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(316.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;

                        // Stop number 2 has two window pairs, 12–22 with 192–202 and 104–114 with
                        // 284–294, so it can land four times per turn.
                        case 2:
                            if ((transform.localEulerAngles.x >= 12.0f) && (transform.localEulerAngles.x <= 22.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(22.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 192.0f) && (transform.localEulerAngles.x <= 202.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(202.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 104.0f) && (transform.localEulerAngles.x <= 114.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(114.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 284.0f) && (transform.localEulerAngles.x <= 294.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(294.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;

                        case 3:
                            if ((transform.localEulerAngles.x >= 148.0f) && (transform.localEulerAngles.x <= 158.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(158.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 328.0f) && (transform.localEulerAngles.x <= 338.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(338.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;

                        case 4:
                            // Stop number 4 uses exactly the same windows and snap angles as stop
                            // number 1.
                            if ((transform.localEulerAngles.x >= 126.0f) && (transform.localEulerAngles.x <= 136.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(136.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 306.0f) && (transform.localEulerAngles.x <= 316.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(316.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;
                        case 5:
                            if ((transform.localEulerAngles.x >= 56.0f) && (transform.localEulerAngles.x <= 66.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(66.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 236.0f) && (transform.localEulerAngles.x <= 246.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(246.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;
                        case 6:
                            // This window spans 348 to 359, eleven degrees, and stops short of
                            // 360, so no wrap-around test is needed.
                            if ((transform.localEulerAngles.x >= 348.0f) && (transform.localEulerAngles.x <= 359.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(359.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 169.0f) && (transform.localEulerAngles.x <= 179.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(179.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 77.0f) && (transform.localEulerAngles.x <= 87.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(87.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 257.0f) && (transform.localEulerAngles.x <= 267.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(267.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;
                        case 7:
                            // Stop number 7 is the value Sorting returns most often, for 32 of its
                            // 64 indices; it checks two window pairs, 90–100 with 270–280 and
                            // 117–127 with 297–307.
                            if ((transform.localEulerAngles.x >= 90.0f) && (transform.localEulerAngles.x <= 100.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(100.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 270.0f) && (transform.localEulerAngles.x <= 280.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(280.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 117.0f) && (transform.localEulerAngles.x <= 127.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(127.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 297.0f) && (transform.localEulerAngles.x <= 307.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(307.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;
                    }
                }
                break;
            // stop
            case Mode.Stop:
                // Cleared every frame while stopped, so a Stop call made now is wiped on the next
                // frame unless mode has been set back to Roll first.
                stopFlag = false;
                break;
        }
	}

    /// <summary>
    /// Mapping happens at request time, so stopNumeber already holds 1–7 (or 0) when Update next
    /// reads it; for example, Stop(42) stores 1 and raises the flag.
    /// </summary>
    public void Stop(int number)
    {
        stopNumeber = Sorting(number);
        stopFlag = true;
    }

    /// <summary>
    /// Returns the mapped stop number, not the index passed to Stop; for example, 7 after Stop(0).
    /// </summary>
    public int GetNumber()
    {
        return stopNumeber;
    }

    /// <summary>
    /// A fixed lookup from an index 0–63 to a stop number 1–7. Index 42 is the only one giving 1,
    /// and 22, 25 and 55 give 2. Any index outside 0–63 matches no case and returns the initial 0,
    /// which Update never acts on.
    /// </summary>
    public int Sorting(int number)
    {
        int result = 0;

        switch (number)
        {
            // BB
            case 0:
                result = 7;
                break;
            case 1:
                result = 7;
                break;
            case 2:
                result = 5;
                break;
            case 3:
                result = 6;
                break;
            case 4:
                result = 4;
                break;

            // RB
            case 5:
                result = 7;
                break;
            case 6:
                result = 7;
                break;
            case 7:
                result = 7;
                break;
            case 8:
                result = 3;
                break;

            // Common
            case 9:
                result = 7;
                break;
            case 10:
                result = 5;
                break;
            case 11:
                result = 3;
                break;
            case 12:
                result = 7;
                break;
            case 13:
                result = 4;
                break;
            case 14:
                result = 6;
                break;
            case 15:
                result = 7;
                break;
            case 16:
                result = 5;
                break;
            case 17:
                result = 7;
                break;
            case 18:
                result = 6;
                break;
            case 19:
                result = 5;
                break;
            case 20:
                result = 7;
                break;
            case 21:
                result = 7;
                break;
            case 22:
                result = 2;
                break;
            case 23:
                result = 7;
                break;
            case 24:
                result = 7;
                break;
            case 25:
                result = 2;
                break;
            case 26:
                result = 7;
                break;
            case 27:
                result = 7;
                break;
            case 28:
                result = 5;
                break;
            case 29:
                result = 6;
                break;
            case 30:
                result = 3;
                break;
            case 31:
                result = 4;
                break;
            case 32:
                result = 7;
                break;
            case 33:
                result = 4;
                break;
            case 34:
                result = 3;
                break;
            case 35:
                result = 7;
                break;
            case 36:
                result = 7;
                break;
            case 37:
                result = 5;
                break;
            case 38:
                result = 7;
                break;
            case 39:
                result = 7;
                break;
            case 40:
                result = 5;
                break;
            case 41:
                result = 7;
                break;
            case 42:
                result = 1;
                break;
            case 43:
                result = 7;
                break;
            case 44:
                result = 7;
                break;
            case 45:
                result = 4;
                break;
            case 46:
                result = 7;
                break;
            case 47:
                result = 7;
                break;
            case 48:
                result = 5;
                break;
            case 49:
                result = 7;
                break;
            case 50:
                result = 7;
                break;
            case 51:
                result = 3;
                break;
            case 52:
                result = 4;
                break;
            case 53:
                result = 7;
                break;
            case 54:
                result = 6;
                break;
            case 55:
                result = 2;
                break;
            case 56:
                result = 7;
                break;
            case 57:
                result = 7;
                break;
            case 58:
                result = 5;
                break;
            case 59:
                result = 7;
                break;
            case 60:
                result = 5;
                break;
            case 61:
                result = 6;
                break;
            case 62:
                result = 7;
                break;
            case 63:
                result = 4;
                break;
        }

        return result;
    }

}
