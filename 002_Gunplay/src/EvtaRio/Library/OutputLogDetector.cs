/*
 * A three-state tap detector that must be polled once per frame through Update. The first tap
 * starts checking without being counted. Each further tap within 0.6 seconds of the last one
 * resets the timer and is counted. At 7 counted taps, the next Update writes the given log lines
 * to UnityLog.txt in persistentDataPath and passes that path to OutputFinishedCallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EvtaRio.Library
{
    public class OutputLogDetector
    {
        /// <summary>
        /// Counted taps exclude the opening tap, so eight quick taps are needed in total.
        /// </summary>
        private const int TAP_REQUIREMENT_COUNT = 7;
        /// <summary>
        /// Maximum gap in seconds between consecutive taps; the timer restarts at this value on
        /// every tap.
        /// </summary>
        private const float CHECKING_TIME = 0.6f;
        private OutputState outputState;
        private float checkingTimer;
        private int touchAmount = 0;

        public Action PrepareOutputCallback;
        public Action<string> OutputFinishedCallback;

        public OutputLogDetector()
        {
        }

        public void Update()
        {
            switch (outputState)
            {
                case OutputState.NONE:
                    {
                        if (HasAnyTouch())
                        {
                            outputState = OutputState.CHECKING_GESTURE;
                            checkingTimer = CHECKING_TIME;
                            touchAmount = 0;
                        }
                    }
                    break;

                case OutputState.CHECKING_GESTURE:
                    {
                        // Time.deltaTime follows Time.timeScale, so with a time scale of 0 the
                        // window never expires.
                        checkingTimer -= Time.deltaTime;

                        if (checkingTimer <= 0)
                        {
                            // A gap longer than 0.6 seconds drops back to waiting, and the next
                            // tap starts a fresh count from zero.
                            outputState = OutputState.NONE;
                        }
                        else
                        {
                            if (HasAnyTouch())
                            {
                                checkingTimer = CHECKING_TIME;
                                touchAmount++;

                                if (touchAmount >= TAP_REQUIREMENT_COUNT)
                                {
                                    outputState = OutputState.SUCCESS;
                                }
                            }
                        }
                    }
                    break;

                case OutputState.SUCCESS:
                    {
                        // Runs on the Update call after the seventh counted tap, letting listeners
                        // prepare before the file is written.
                        if (PrepareOutputCallback != null)
                        {
                            PrepareOutputCallback();
                        }

                        OutputLogFile(Debug.LogCollection);
                        outputState = OutputState.NONE;
                    }
                    break;
            }
        }

        private bool HasAnyTouch()
        {
            // True only on the frame a press begins. Only the mouse's primary button and touch
            // index 0 are considered.
            return Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began);
        }

        /// <summary>
        /// Output log file, and callback file path.
        /// </summary>
        /// <param name="pLogList"></param>
        private void OutputLogFile(List<string> pLogList)
        {
            string filePath = Application.persistentDataPath + "/" + "UnityLog.txt";
            // The false argument truncates any earlier UnityLog.txt, so the file holds only this
            // dump.
            StreamWriter writer = new StreamWriter(filePath, false);

            for (int i = 0; i < pLogList.Count; i++)
            {
                string log = pLogList[i];
                writer.WriteLine(log);
            }

            // Closing flushes the buffered lines before the path is reported.
            writer.Close();

            if (OutputFinishedCallback != null)
            {
                OutputFinishedCallback(filePath);
            }
        }

        private enum OutputState
        {
            NONE,
            CHECKING_GESTURE,
            SUCCESS,
        }
    }
}
