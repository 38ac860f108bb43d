/*
 * Converts AppSettings to and from JSON, and turns damaged settings files into usable settings
 * plus a list of warnings. Loading runs in a fixed order: a strict parse, a migration keyed on the
 * raw schemaVersion, a shape repair against a JObject of the default settings, typed
 * deserialization, and finally the validator. NormalizeShapes, the three converters and the
 * serializer's Error handler all append to one warnings list, created per load and passed in
 * through CreateSettings. Writing uses the same converters with a discarded list. A parse or
 * conversion exception ends the load with default settings and a corrupt error.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using Zenrizo.Core.Backgrounds;
using Zenrizo.Core.Diagnostics;
using Zenrizo.Core.Frames;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Zenrizo.Core.Settings
{
    /// <summary>One setting rejected during load.</summary>
    internal sealed record SettingsWarning(string Key, object? RejectedValue, object? DefaultApplied);

    /// <summary>A validated document plus the warnings produced while
    /// validating it.
    /// </summary>
    internal sealed record SettingsValidationResult(
        AppSettings Settings,
        IReadOnlyList<SettingsWarning> Warnings);

    /// <summary>JSON serialization for <see cref="AppSettings"/>: enum names,
    /// tolerant per-value enum reads, the stream-profile shape shared by the
    /// profile-typed settings.
    /// </summary>
    internal static class SettingsSerializer
    {
        /// <summary>The complete settings document as JSON.</summary>
        internal static string Serialize(AppSettings settings) =>
            JsonConvert.SerializeObject(settings, CreateSettings(new List<SettingsWarning>()));

        /// <summary>Strict JSON parse, then deterministic repair: schema
        /// migration (by the raw <c>schemaVersion</c> integer) before any
        /// typed deserialization, a normalization pass restoring every
        /// default-authored object or array slot whose JSON shape contradicts
        /// its default's, tolerant per-enum reads, the profile-token shape for
        /// profile slots, then field-range and inter-field validation.
        /// </summary>
        internal static SettingsLoadResult Deserialize(string json)
        {
            // The list is created before the try so that warnings gathered before a failure can
            // still be returned by the catch block.
            List<SettingsWarning> warnings = [];
            try
            {
                using StringReader reader = new(json);
                using JsonTextReader textReader = new(reader)
                {
                    DateParseHandling = DateParseHandling.None
                };
                // JObject.Load reads only the first value, and it fails unless that value is an
                // object, so an array or scalar root ends up in the catch block.
                JObject document = JObject.Load(textReader);
                // Draining the reader rejects text after the closing brace, such as a second
                // object, while still allowing trailing comments.
                while (textReader.Read())
                {
                    if (textReader.TokenType != JsonToken.Comment)
                    {
                        throw new JsonReaderException(
                            "Additional content after the settings object.");
                    }
                }
                // A missing stamp counts as version 0 and is migrated from the start; any
                // non-integer stamp, including a string "2", marks the whole file as corrupt.
                JToken? stampToken = document["schemaVersion"];
                if (stampToken != null && stampToken.Type != JTokenType.Integer)
                {
                    throw new JsonReaderException(
                        "schemaVersion must be an integer.");
                }
                // An integer too large for int makes Value<int> throw OverflowException, which the
                // catch below treats as corruption.
                int stamp = stampToken?.Value<int>() ?? 0;
                SettingsMigrationResult migration = SettingsMigration.Migrate(document, stamp);
                JsonSerializerSettings options = CreateSettings(warnings);
                JsonSerializer serializer = JsonSerializer.Create(options);
                // Defaults are produced by the same contract resolver and converters as saved
                // files, so slot names are camel-cased and profile slots are objects, matching
                // what NormalizeShapes compares against.
                JObject defaults = JObject.FromObject(new AppSettings(), serializer);
                // Repair runs on the migrated document before any typed read, so that a wrongly
                // shaped slot falls back to its default instead of failing deserialization.
                NormalizeShapes(migration.Document, defaults, warnings, "", serializer);
                // The handler is attached only now, so the serializer created above carries none.
                // Only finalSerializer turns per-member conversion failures into warnings and
                // marks them handled, which lets deserialization go on with the next member.
                options.Error = (_, args) =>
                {
                    string path = args.ErrorContext.Path;
                    // Preset backgrounds share the top-level background defaults. For example,
                    // "presets[2].background.mode" becomes "background.mode" for the lookup of the
                    // applied default, while the warning keeps the original path.
                    string genericPath = System.Text.RegularExpressions.Regex
                        .Replace(path, @"^presets\[\d+\]\.background", "background");
                    warnings.Add(new SettingsWarning(
                        path,
                        migration.Document.SelectToken(path, false)?.DeepClone(),
                        defaults.SelectToken(genericPath, false)?.DeepClone()));
                    args.ErrorContext.Handled = true;
                };
                JsonSerializer finalSerializer = JsonSerializer.Create(options);
                // ToObject can return null, for example from a custom converter, so an empty
                // default instance stands in.
                AppSettings settings = migration.Document.ToObject<AppSettings>(finalSerializer)
                    ?? new AppSettings();
                // Range and cross-field checks run on the typed object after all shape and
                // converter repairs, and their warnings are appended after those of the earlier
                // stages.
                SettingsValidationResult validation = SettingsValidator.Validate(settings);
                warnings.AddRange(validation.Warnings);
                ZenrizoError? note = migration.WasMigrated
                    ? ErrorCatalog.Create(ErrorCode.SettingsMigrated)
                    : null;
                // A successful load has no error. The migration note only tells the caller that
                // the stored document was upgraded.
                return new SettingsLoadResult(validation.Settings, warnings.AsReadOnly(), null, note);
            }
            catch (Exception ex) when (
                ex is JsonException or ArgumentException
                or OverflowException or InvalidCastException)
            {
                // Corruption yields the corrupt error over defaults; warnings
                // gathered before the failure survive.
                return new SettingsLoadResult(
                    new AppSettings(),
                    warnings.AsReadOnly(),
                    ErrorCatalog.Create(ErrorCode.SettingsCorrupt, ex.Message),
                    null);
            }
        }

        /// <summary>Best-effort restoration of default-authored document
        /// shape. Nested objects or arrays are repaired slot by slot only when
        /// that slot is authored by AppSettings defaults; enum and profile
        /// slots are left to their converters. The one documented exception
        /// is the open-valued processing.adapterIndex slot, which must keep
        /// its automatic null. Runs before typed deserialization and mutates
        /// only the serializer-private parsed document.
        /// </summary>
        private static void NormalizeShapes(
            JObject document,
            JObject defaults,
            List<SettingsWarning> warnings,
            string prefix,
            JsonSerializer serializer)
        {
            // Only slots that exist in the defaults are visited. Unknown keys in the document are
            // left in place and later ignored through MissingMemberHandling.Ignore.
            foreach (JProperty property in defaults.Properties())
            {
                JToken? candidate = document[property.Name];
                if (candidate == null)
                {
                    // Missing slots are ordinary forward-compatibility defaults.
                    continue;
                }

                // Keys are dotted paths from the root, such as "processing.qualityMode" or
                // "presets[0].background.mode". The checks below match against these full paths.
                string key = prefix.Length == 0
                    ? property.Name
                    : prefix + "." + property.Name;
                JToken expected = property.Value;
                // The default for this slot is null, meaning automatic, so any other non-integer
                // value is reset to null rather than to a default.
                if (key == "processing.adapterIndex")
                {
                    if (candidate.Type is JTokenType.Integer or JTokenType.Null)
                    {
                        continue;
                    }
                    warnings.Add(new SettingsWarning(key, candidate.DeepClone(), null));
                    document[property.Name] = JValue.CreateNull();
                    continue;
                }

                // These slots hold strings or objects whose validity depends on the converters, so
                // a shape check here would reject values that the converters accept or repair. The
                // EndsWith tests match both the top-level background and every preset's
                // background.
                bool handledByConverter = key is "output.backend" or "output.profile"
                    or "camera.captureMode" or "camera.modeSelection"
                    or "processing.inference" or "processing.qualityMode"
                    or "processing.composition" or "processing.adapterIndex"
                    or "logging.level" or "feed.scaling"
                    || key.EndsWith("background.mode", StringComparison.Ordinal)
                    || key.EndsWith("background.scaling", StringComparison.Ordinal);
                if (handledByConverter)
                {
                    continue;
                }
                // The expected JSON type comes from the default value. A Float default accepts an
                // integer, so 5 is taken for 5.0. A Boolean default rejects the string "true".
                // String, object and array slots also accept null.
                bool malformed = expected.Type switch
                {
                    JTokenType.Boolean => candidate.Type != JTokenType.Boolean,
                    JTokenType.Float => candidate.Type is not (JTokenType.Integer or JTokenType.Float),
                    JTokenType.Integer => candidate.Type != JTokenType.Integer,
                    JTokenType.String => candidate.Type is not (JTokenType.String or JTokenType.Null),
                    JTokenType.Object => candidate.Type is not (JTokenType.Object or JTokenType.Null),
                    JTokenType.Array => candidate.Type is not (JTokenType.Array or JTokenType.Null),
                    JTokenType.Null => key is "framing.crop" or "ui.windowBounds"
                        ? candidate.Type is not (JTokenType.Object or JTokenType.Null)
                        : candidate.Type is not (JTokenType.String or JTokenType.Null),
                    _ => false
                };
                if (malformed)
                {
                    warnings.Add(new SettingsWarning(key, candidate.DeepClone(), expected.DeepClone()));
                    // The slot is replaced with a copy, so later changes to the document cannot
                    // reach the shared defaults object.
                    document[property.Name] = expected.DeepClone();
                    continue;
                }
                if (candidate is JObject candidateObject)
                {
                    // A rectangle slot whose default is null has no nested defaults, so a default
                    // SettingsRectangle supplies the field shapes for its contents.
                    JObject nestedDefaults = expected as JObject ??
                        JObject.FromObject(new SettingsRectangle(), serializer);
                    NormalizeShapes(candidateObject, nestedDefaults, warnings, key, serializer);
                }

                // Array slots get no element checks from the defaults. Each preset object is
                // repaired against PresetSettings defaults, and elements that are not objects are
                // left for typed deserialization.
                if (key == "presets" && candidate is JArray presets)
                {
                    JObject presetDefaults = JObject.FromObject(
                        new PresetSettings(),
                        serializer);
                    for (int index = 0; index < presets.Count; index++)
                    {
                        if (presets[index] is JObject preset)
                        {
                            NormalizeShapes(
                                preset,
                                presetDefaults,
                                warnings,
                                $"presets[{index}]",
                                serializer);
                        }
                    }
                }
                // Entries that are not strings are nulled in place rather than removed, so the
                // other entries keep their indexes and the paths in warnings stay correct.
                if (key == "recentMedia" && candidate is JArray media)
                {
                    for (int index = 0; index < media.Count; index++)
                    {
                        if (media[index].Type is not (JTokenType.String or JTokenType.Null))
                        {
                            warnings.Add(new SettingsWarning(
                                $"recentMedia[{index}]",
                                media[index].DeepClone(),
                                null));
                            media[index] = JValue.CreateNull();
                        }
                    }
                }
            }
        }

        /// <summary>Serializer settings for export: the persisted document's
        /// settings, unindented, ignoring reference loops.
        /// </summary>
        internal static JsonSerializerSettings CreateExportSettings()
        {
            // This starts from a fresh CreateSettings, so changing the export options does not
            // alter the shared load or save settings. Warnings raised while writing are discarded.
            JsonSerializerSettings settings = CreateSettings(new List<SettingsWarning>());
            settings.Formatting = Formatting.None;
            settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            return settings;
        }

        /// <summary>
        /// Each call builds new converter instances bound to the given list, so the warnings of one
        /// load never mix with those of another. Null members are written explicitly, and
        /// DateParseHandling.None keeps date-like strings as plain strings.
        /// </summary>
        private static JsonSerializerSettings CreateSettings(List<SettingsWarning> warnings) =>
            new()
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Include,
                Formatting = Formatting.Indented,
                DateParseHandling = DateParseHandling.None,
                Converters =
                {
                    new TolerantEnumConverter(warnings),
                    new ProfileConverter(warnings),
                    new CaptureModeConverter(warnings)
                }
            };

        /// <summary>Enum members by case-insensitive name. Unknown values warn
        /// and default. A JSON null inside an enum-typed property also warns
        /// and defaults. Warning paths come from the reader's path.
        /// </summary>
        private sealed class TolerantEnumConverter(
            List<SettingsWarning> warnings) : StringEnumConverter
        {
            /// <summary>
            /// Used for every enum member through StringEnumConverter's CanConvert, so enum values
            /// are written as names and read back here.
            /// </summary>
            public override object? ReadJson(
                JsonReader reader,
                Type objectType,
                object? existingValue,
                JsonSerializer serializer)
            {
                // The path is taken before JToken.Load moves the reader past the value, so the
                // warning names the property itself.
                string keyPath = reader.Path;
                JToken token = JToken.Load(reader);
                // LogLevel defaults to Information. Any other enum gets its zero value from
                // Activator.CreateInstance.
                object defaultValue = objectType == typeof(LogLevel)
                    ? LogLevel.Information
                    : Activator.CreateInstance(objectType)!;
                // Only strings are accepted. A numeric enum value such as 2 goes to the warning
                // path even when a member with that value exists.
                if (token.Type == JTokenType.String)
                {
                    string? name = token.Value<string>();
                    if (Enum.GetNames(objectType)
                        .Any(member => member.Equals(name, StringComparison.OrdinalIgnoreCase)))
                    {
                        object value = Enum.Parse(objectType, name!, ignoreCase: true);
                        // Some valid names are still refused: BackgroundMode.Neutral is refused,
                        // and of the LogLevel names only Debug, Information, Warning and Error are
                        // accepted. For example, "trace" or "Critical" is recorded as a warning
                        // and read as Information.
                        bool acceptedMode = objectType != typeof(BackgroundMode) ||
                            (BackgroundMode)value != BackgroundMode.Neutral;
                        bool acceptedLogLevel = objectType != typeof(LogLevel) ||
                            (LogLevel)value is LogLevel.Debug or LogLevel.Information or LogLevel.Warning or LogLevel.Error;
                        if (acceptedMode && acceptedLogLevel)
                        {
                            return value;
                        }
                    }
                }
                warnings.Add(new SettingsWarning(keyPath, token, defaultValue));
                return defaultValue;
            }
        }

        /// <summary>A stream profile as the object
        /// <c>{"width","height","fpsNumerator","fpsDenominator"}</c>. A legacy
        /// preset name string is accepted on read and written back as the
        /// object. The local <see cref="TryProfile"/> never throws, so no
        /// JsonException reaches serializer.Error here.
        /// </summary>
        private sealed class ProfileConverter(
            List<SettingsWarning> warnings) : JsonConverter<OutputProfile>
        {
            public override void WriteJson(
                JsonWriter writer,
                OutputProfile? value,
                JsonSerializer serializer)
            {
                if (value == null)
                {
                    writer.WriteNull();
                    return;
                }
                // The profile is always written in the four-field object shape, so a legacy name
                // that was read in is saved back as an object.
                ProfileToken(value).WriteTo(writer);
            }

            public override OutputProfile? ReadJson(
                JsonReader reader,
                Type objectType,
                OutputProfile? existingValue,
                bool hasExistingValue,
                JsonSerializer serializer)
            {
                string keyPath = reader.Path;
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.String)
                {
                    string? name = token.Value<string>();
                    // The two legacy names are matched without regard to case. Any other string
                    // fails TryProfile, because it is not an object, and falls back below.
                    if (string.Equals(name, "Profile720p30", StringComparison.OrdinalIgnoreCase))
                    {
                        return OutputProfile.Profile720p30;
                    }
                    if (string.Equals(name, "Profile1080p30", StringComparison.OrdinalIgnoreCase))
                    {
                        return OutputProfile.Profile1080p30;
                    }
                }
                if (TryProfile(token, out OutputProfile? parsed))
                {
                    // When the parsed profile compares equal to a built-in profile, the shared
                    // static instance is returned in place of the newly built one.
                    return parsed == OutputProfile.Profile720p30
                        ? OutputProfile.Profile720p30
                        : parsed == OutputProfile.Profile1080p30
                            ? OutputProfile.Profile1080p30
                            : parsed;
                }
                // The default applied is recorded in the same object shape that a saved file would
                // contain.
                warnings.Add(new SettingsWarning(
                    keyPath,
                    token,
                    ProfileToken(OutputProfile.Profile720p30)));
                return OutputProfile.Profile720p30;
            }
        }

        /// <summary>A capture mode as the profile object plus <c>"subtype"</c>;
        /// JSON null (failed discovery) stays null. The local
        /// <see cref="TryProfile"/> never throws, so no JsonException reaches
        /// serializer.Error here.
        /// </summary>
        private sealed class CaptureModeConverter(
            List<SettingsWarning> warnings) : JsonConverter<ColorCaptureMode?>
        {
            public override void WriteJson(
                JsonWriter writer,
                ColorCaptureMode? value,
                JsonSerializer serializer)
            {
                if (value == null)
                {
                    writer.WriteNull();
                    return;
                }
#pragma warning disable CA1062
                // The dimensions and rate are written through OutputProfile, so the stored fields
                // match the profile shape, and the subtype is then added as an extra field.
                JObject token = ProfileToken(new OutputProfile(
                    value.Width, value.Height, value.Rate));
#pragma warning restore CA1062
                token["subtype"] = value.Subtype;
                token.WriteTo(writer);
            }

            public override ColorCaptureMode? ReadJson(
                JsonReader reader,
                Type objectType,
                ColorCaptureMode? existingValue,
                bool hasExistingValue,
                JsonSerializer serializer)
            {
                string keyPath = reader.Path;
                JToken token = JToken.Load(reader);
                // An explicit null is a valid stored state and gives no warning. Every other
                // unusable value also reads as null, but with a warning.
                if (token.Type == JTokenType.Null)
                {
                    return null;
                }
                // A capture mode needs all four valid profile fields and a subtype stored as a
                // JSON string. A missing, numeric, empty or blank subtype rejects the whole mode.
                if (TryProfile(token, out OutputProfile? profile) &&
                    token["subtype"]?.Type == JTokenType.String)
                {
                    string? subtype = token["subtype"]!.Value<string>();
                    if (!string.IsNullOrWhiteSpace(subtype))
                    {
                        return new ColorCaptureMode(
                            profile.Width, profile.Height, profile.Rate, subtype);
                    }
                }
                warnings.Add(new SettingsWarning(keyPath, token, null));
                return null;
            }
        }

        private static JObject ProfileToken(OutputProfile profile) =>
            new()
            {
                ["width"] = profile.Width,
                ["height"] = profile.Height,
                ["fpsNumerator"] = profile.FpsNumerator,
                ["fpsDenominator"] = profile.FpsDenominator
            };

        /// <summary>
        /// Only real JSON integer tokens count. A float such as 30.0 or a numeric string is
        /// rejected, and an integer outside the int range returns false instead of throwing.
        /// </summary>
        private static bool TryInteger(JToken? token, out int value)
        {
            value = 0;
            if (token?.Type != JTokenType.Integer)
            {
                return false;
            }
            try
            {
                value = token.Value<int>();
                return true;
            }
            catch (Exception ex) when (
                ex is OverflowException or InvalidCastException or FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Every field must pass TryInteger before ModeValidation decides whether the combination
        /// is allowed. The reason for a rejection is discarded, so callers only ever see success or
        /// failure.
        /// </summary>
        private static bool TryProfile(
            JToken? token,
            [NotNullWhen(true)] out OutputProfile? profile)
        {
            profile = null;
            if (token is not JObject node ||
                !TryInteger(node["width"], out int width) ||
                !TryInteger(node["height"], out int height) ||
                !TryInteger(node["fpsNumerator"], out int fpsNumerator) ||
                !TryInteger(node["fpsDenominator"], out int fpsDenominator))
            {
                return false;
            }

            return ModeValidation.TryCreateOutputProfile(
                width,
                height,
                fpsNumerator,
                fpsDenominator,
                out profile,
                out _);
        }
    }
}
