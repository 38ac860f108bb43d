/*
 * Rewrites text so that paths inside the user's profile directory lose the profile part and keep
 * at most their last component, while paths under the repository's samples folder are left as they
 * are. Redact runs two regex passes, file URIs first and then native paths in slash, backslash and
 * extended-length forms, and both compare paths in the forward-slash form CanonicalPath produces.
 */
using System.Text.RegularExpressions;

namespace Zenrizo.Core.Diagnostics;

/// <summary>Removes local user identity while preserving useful project-relative paths.</summary>
internal static class PrivacyFilter
{
    internal static string Redact(
        string message,
        string userProfileDirectory,
        string? repositoryRoot = null)
    {
        ArgumentNullException.ThrowIfNull(message);
        ArgumentException.ThrowIfNullOrWhiteSpace(userProfileDirectory);
        string profile = CanonicalPath(userProfileDirectory).TrimEnd('/');
        // Null when no repository root is given, so no path is treated as a sample.
        string? samples = repositoryRoot is null ? null : CanonicalPath(repositoryRoot).TrimEnd('/') + "/samples";

        // File URIs are redacted before native paths.
        string redactedSchemes = Regex.Replace(
            message,
            @"\bfile:(?://|/)[^\s""'<>|]+",
            match => {
                // URIs that do not parse as file URIs, or that lie outside the profile, are left
                // unchanged.
                if(!Uri.TryCreate(match.Value, UriKind.Absolute, out var uri) || !uri.IsFile)
                    return match.Value;
                string path = CanonicalPath(uri.LocalPath);
                if(!IsWithin(path, profile) || IsSample(path, samples))
                    return match.Value;
                return RedactedTail(path[profile.Length..]);
            },
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        // Separators can be backslashes in native paths and slashes in URI-normalised forms.
        string escapedProfile = string.Join(@"[/\\]", profile.Split('/').Select(Regex.Escape));
        string profilePattern;
        if(profile.StartsWith("//", StringComparison.Ordinal))
        {
            string escapedUncRoot = string.Join(
                @"[/\\]", profile[2..].Split('/').Select(Regex.Escape));
            escapedProfile = "(?:" + escapedProfile + @"|[/\\]{2}\?[/\\]UNC[/\\]" + escapedUncRoot + ")";
        }
        else
        {
            escapedProfile = @"(?:[/\\]{2}\?[/\\])?" + escapedProfile;
        }
        // The lookbehind stops matches inside a longer path or word, and the lookahead needs a
        // boundary right after the profile, so C:/Users/name does not match C:/Users/name2. The
        // tail takes later components and stops before one that starts like a drive letter.
        profilePattern = @"(?<![\w/\\])" + escapedProfile
                       + @"(?=$|[/\\\s""'<>|:;,)\]}])(?<tail>(?:[/\\](?:(?![A-Za-z]:[/\\])[^/\\\r\n""'<>|:*?])+)*[/\\]?)";
        return Regex.Replace(
            redactedSchemes,
            profilePattern,
            match => IsSample(CanonicalPath(match.Value), samples)
                ? match.Value : RedactedTail(match.Groups["tail"].Value),
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }

    /// <summary>
    /// Example: \Documents\report.txt becomes &lt;user&gt;\report.txt, while \Desktop, an empty
    /// tail or a tail ending in a separator becomes &lt;user&gt;.
    /// </summary>
    private static string RedactedTail(string tail)
    {
        // Never keep a literal profile username; only the final path component
        // survives, unless it is a personal library folder.
        int lastSeparator = Math.Max(tail.LastIndexOf('/'), tail.LastIndexOf('\\'));
        if(lastSeparator < 0 || lastSeparator == tail.Length - 1)
            return "<user>";
        string lastComponent = tail[(lastSeparator + 1)..];
        return lastComponent.Equals("Desktop", StringComparison.OrdinalIgnoreCase)
            || lastComponent.Equals("Documents", StringComparison.OrdinalIgnoreCase)
            || lastComponent.Equals("Pictures", StringComparison.OrdinalIgnoreCase)
            || lastComponent.Equals("Videos", StringComparison.OrdinalIgnoreCase)
            || lastComponent.Equals("Downloads", StringComparison.OrdinalIgnoreCase)
            || lastComponent.Equals("OneDrive", StringComparison.OrdinalIgnoreCase)
            ? "<user>" : "<user>" + tail[lastSeparator..];
    }

    private static bool IsWithin(string path, string root) =>
        path.Equals(root, StringComparison.OrdinalIgnoreCase)
        || path.StartsWith(root + "/", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// A .. segment could climb out of the samples folder, so such paths are redacted.
    /// </summary>
    private static bool IsSample(string path, string? samples) =>
        samples is not null && IsWithin(path, samples)
        && !path.Split('/').Any(part => part == "..");

    /// <summary>
    /// Example: \\?\UNC\server\share becomes //server/share, and \\?\C:\x becomes C:/x.
    /// </summary>
    private static string CanonicalPath(string value)
    {
        // Preserve UNC roots instead of stripping `\\?\` from `\\?\UNC\...`.
        string normalized = value.Replace('\\', '/');
        if(normalized.StartsWith("//?/UNC/", StringComparison.OrdinalIgnoreCase))
            return "//" + normalized[8..];
        return normalized.StartsWith("//?/", StringComparison.Ordinal) ? normalized[4..] : normalized;
    }
}
