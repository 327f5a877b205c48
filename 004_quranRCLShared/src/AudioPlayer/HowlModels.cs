/*
 * Maps HowlStateEnum to and from lowercase strings and uses that mapping as a System.Text.Json
 * converter, so the state is written as a string rather than a number.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace quranRCL.Shared.AudioPlayer
{
    public static class HowlStateHelper
    {
        public static string ToString(this HowlStateEnum value)
        {
            switch (value)
            {
                // Any value other than these three, including Unknown, is written as "unknown".
                case HowlStateEnum.Unloaded:
                    return "unloaded";
                case HowlStateEnum.Loading:
                    return "loading";
                case HowlStateEnum.Loaded:
                    return "loaded";
                default:
                    return "unknown";
            }
        }

        public static HowlStateEnum ToEnum(this string value)
        {
            // Matching is exact and case-sensitive; null or any unlisted string gives Unknown.
            switch(value)
            {
                case "unloaded":
                    return HowlStateEnum.Unloaded;
                case "loading":
                    return HowlStateEnum.Loading;
                case "loaded":
                    return HowlStateEnum.Loaded;
                case "unknown":
                default:
                    return HowlStateEnum.Unknown;
            }
        }
    }

    public class HowlStateConverter : JsonConverter<HowlStateEnum>
    {
        public override HowlStateEnum Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
        {
            // A JSON null makes GetString return null, which ToEnum turns into Unknown.
            return reader.GetString().ToEnum();
        }

        public override void Write(Utf8JsonWriter writer, HowlStateEnum value, JsonSerializerOptions options)
        {
            // Called as a static method because value.ToString() would resolve to the enum's own
            // instance ToString, which wins over an extension method, and would give names like
            // "Loaded".
            writer.WriteStringValue(HowlStateHelper.ToString(value));
        }
    }
}
