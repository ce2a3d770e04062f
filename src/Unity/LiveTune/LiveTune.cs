using System;
using System.IO;
using UnityEngine;

namespace Unity.LiveTune
{
    /// <summary>
    /// Tunes settings per device segment and measures performance snapshots. The LiveTune service
    /// can't be reached: the segment comes from a local file (segmentsPath, else the
    /// LIVETUNE_SEGMENTS environment variable), and without one the given settings are the baseline.
    /// </summary>
    public static class LiveTune
    {
        public enum Endpoint
        {
            Production,
            Sandbox
        }

        public static string segmentsPath = Environment.GetEnvironmentVariable("LIVETUNE_SEGMENTS") ?? "LiveTuneSegments.json";

        static Snapshot current;

        public static void Init(string version, bool usePersistentPath, object settings, Action<string, bool, string> callback, Endpoint endpoint)
        {
            Debug.Log("LiveTune " + LiveTuneMeta.version + " init for build " + version + " on " + endpoint);
            // The service answers on a later frame, as its web request would: after every Start of
            // the scene that asked.
            GameObject request = new GameObject("LiveTune_Request");
            UnityEngine.Object.DontDestroyOnLoad(request);
            request.AddComponent<Request>().answer = () => Answer(settings, callback);
        }

        static void Answer(object settings, Action<string, bool, string> callback)
        {
            if (!File.Exists(segmentsPath))
            {
                callback(JsonUtility.ToJson(settings), true, "baseline");
                return;
            }
            SegmentConfig segment = JsonUtility.FromJson<SegmentConfig>(File.ReadAllText(segmentsPath));
            callback(segment.settingsJson, segment.is_baseline, segment.segment_name);
        }

        public static void StartTimedSnapshot(string name, uint durationSeconds)
        {
            EndSnapshot();
            GameObject timer = new GameObject("LiveTune_Snapshot");
            UnityEngine.Object.DontDestroyOnLoad(timer);
            current = timer.AddComponent<Snapshot>();
            current.snapshotName = name;
            current.duration = durationSeconds;
        }

        public static void EndSnapshot()
        {
            if (current)
            {
                current.End();
            }
        }

        // Hands the segment's settings to the caller on its first frame.
        class Request : MonoBehaviour
        {
            public Action answer;

            void Start()
            {
                answer();
                Destroy(gameObject);
            }
        }

        // Counts the frames of a snapshot and logs their rate at its end.
        class Snapshot : MonoBehaviour
        {
            public string snapshotName;
            public float duration;
            float elapsed;
            int frames;

            void Update()
            {
                frames++;
                elapsed += Time.unscaledDeltaTime;
                if (elapsed >= duration)
                {
                    End();
                }
            }

            public void End()
            {
                Debug.Log("LiveTune snapshot " + snapshotName + ": " + (elapsed > 0 ? frames / elapsed : 0).ToString("F1") + " fps over " + elapsed.ToString("F1") + " s");
                DestroyImmediate(gameObject);
            }
        }
    }
}
