/*
 * Serializable holder for one LiveTune segment: id, name, baseline flag, settings JSON, optional
 * qs_settingsJson and config hash. The constructor copies each argument into the field of the same
 * name, and qs_settingsJson is null when omitted.
 */
using System;

namespace Unity.LiveTune
{
    [Serializable]
    public class SegmentConfig
    {
        public string segment_id;
        public bool is_baseline;
        public string settingsJson;
        public string qs_settingsJson;
        public string config_hash;
        public string segment_name;

        public SegmentConfig(string segment_id, bool is_baseline, string settingsJson, string config_hash, string segment_name, string qs_settingsJson = null)
        {
            this.segment_id = segment_id;
            this.is_baseline = is_baseline;
            this.settingsJson = settingsJson;
            this.qs_settingsJson = qs_settingsJson;
            this.config_hash = config_hash;
            this.segment_name = segment_name;
        }
    }
}
