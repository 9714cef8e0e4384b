/*
 * Runs one reel as a small state machine polled each frame: Stay does nothing, Roll spins the
 * object, and Stop holds it. A caller sets mode to Roll and calls Stop(number), which turns a 0–63
 * index into a stop number 1–7 through Sorting and raises stopFlag. While rolling with the flag
 * up, each frame compares the x angle with the windows belonging to that stop number. On a hit it
 * snaps the rotation to the window's upper edge, plays the sound and enters Stop, which keeps
 * clearing the flag. GetNumber exposes the mapped stop number.
 */
using UnityEngine;

public class ReelLeft : MonoBehaviour
{
    public enum Mode
    {
        Stay,
        Roll,
        Stop
    }
    /// <summary>
    /// Public so outside code can start a spin; Update only ever changes it from Roll to Stop.
    /// </summary>
    public Mode mode = Mode.Stay;
    /// <summary>
    /// Mapped stop number from Sorting: 1 to 7, or 0 for an index Sorting does not list, in which
    /// case no window ever matches and the reel spins on.
    /// </summary>
    public int stopNumeber;
    /// <summary>
    /// Raised by Stop and acted on only in Roll; in Stay it simply waits, so the request can be
    /// made before the spin begins.
    /// </summary>
    public bool stopFlag = false;
    /// <summary>
    /// Played at the moment of the snap, once per stop.
    /// </summary>
    public AudioSource reel;
    void Start()
    {
    }

    void Update()
    {
        // Leaving Stay or Stop depends entirely on outside code writing mode.
        switch (mode)
        {
            // stop
            case Mode.Stay:
                break;

            //rotate
            case Mode.Roll:
                // Turns 300 degrees per second in local space; at 60 fps each frame adds 5
                // degrees, enough to land inside a 10-degree window. A frame longer than 1/30 s
                // may skip a window, and the reel then waits for the next one of the same stop
                // number.
                transform.Rotate(Vector3.up * 300.0f * Time.deltaTime);
                if (stopFlag)
                {
                    // Every stop number maps to windows on the x angle, most of them 10 degrees
                    // wide and paired half a turn apart. The checks run in order on the current
                    // transform, so a later check in the same case sees an angle an earlier one
                    // has just snapped.
                    switch (stopNumeber)
                    {
                        case 1:
                            // Example: with x at 132 this window matches, the rotation becomes
                            // (137, 0, 90), the sound plays and mode turns to Stop.
                            if ((transform.localEulerAngles.x >= 127.0f) && (transform.localEulerAngles.x <= 137.0f))
                            {
                                // Sets world rotation outright with y 0 and z 90, discarding the
                                // orientation the spin left behind.
                                transform.rotation = Quaternion.Euler(new Vector3(137.0f, 0.0f, 90.0f));
                                reel.Play();
                                // Spinning and checking stop from the next frame; the rest of this
                                // case's checks still run now.
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 307.0f) && (transform.localEulerAngles.x <= 317.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(317.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;

                        case 2:
                            // This window straddles 0/360, so it is tested with OR: x at 355 or at
                            // 4 both match and are snapped to 10. It is 20 degrees wide, twice the
                            // usual.
                            if (transform.localEulerAngles.x >= 350.0f || transform.localEulerAngles.x <= 10.0f)
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(10.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            // Partner window for stop number 2, snapping to 180.
                            if ((transform.localEulerAngles.x >= 170.0f) && (transform.localEulerAngles.x <= 180.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(180.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;

                        case 3:
                            if ((transform.localEulerAngles.x >= 78.0f) && (transform.localEulerAngles.x <= 88.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(88.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 258.0f) && (transform.localEulerAngles.x <= 268.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(268.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;

                        case 4:
                            if ((transform.localEulerAngles.x >= 13.0f) && (transform.localEulerAngles.x <= 23.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(23.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 193.0f) && (transform.localEulerAngles.x <= 203.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(203.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;

                        case 5:
                            // Stop number 5 checks two window pairs, 104–114 with 284–294 and
                            // 56–66 with 236–246, giving four landing spots per turn.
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
                            // Stop number 6 pairs 33–43 with 213–223 and 147–157 with 327–337.
                            if ((transform.localEulerAngles.x >= 33.0f) && (transform.localEulerAngles.x <= 43.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(43.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 213.0f) && (transform.localEulerAngles.x <= 223.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(223.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 147.0f) && (transform.localEulerAngles.x <= 157.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(157.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 327.0f) && (transform.localEulerAngles.x <= 337.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(337.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;

                        case 7:
                            // Stop number 7 has six windows, more than any other stop number here:
                            // 47–57, 65–75 and 112–122, each with a partner 180 degrees higher.
                            // That gives the most frequent Sorting result the most chances to
                            // land.
                            if ((transform.localEulerAngles.x >= 47.0f) && (transform.localEulerAngles.x <= 57.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(57.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 227.0f) && (transform.localEulerAngles.x <= 237.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(237.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 65.0f) && (transform.localEulerAngles.x <= 75.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(75.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 245.0f) && (transform.localEulerAngles.x <= 255.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(255.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 112.0f) && (transform.localEulerAngles.x <= 122.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(122.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            if ((transform.localEulerAngles.x >= 292.0f) && (transform.localEulerAngles.x <= 302.0f))
                            {
                                transform.rotation = Quaternion.Euler(new Vector3(302.0f, 0.0f, 90.0f));
                                reel.Play();
                                mode = Mode.Stop;
                            }
                            break;
                    }
                }
                break;
            // stop
            case Mode.Stop:
                // Cleared on every stopped frame, so a Stop call made while stopped is lost unless
                // mode is set back to Roll before the next frame.
                stopFlag = false;
                break;
        }
    }

    /// <summary>
    /// Translates the index immediately, so Update only ever sees a stop number; for example,
    /// Stop(8) stores 3.
    /// </summary>
    public void Stop(int number)
    {
        stopNumeber = Sorting(number);
        stopFlag = true;
    }

    /// <summary>
    /// Reports the stored stop number rather than the index given to Stop; for example, 5 after
    /// Stop(2).
    /// </summary>
    public int GetNumber()
    {
        return stopNumeber;
    }

    /// <summary>
    /// Fixed table from index 0–63 to stop number 1–7. Index 42 alone yields 1, and 7 is returned
    /// for 32 of the 64 indices. An index outside 0–63 hits no case and returns 0.
    /// </summary>
    public int Sorting(int number)
    {
        // Stays 0 when no case matches, and that 0 selects no windows in Update.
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
