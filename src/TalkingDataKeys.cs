/*
 * Serializable holder for a game version, key, HTTP path and protocol version.
 */
using UnityEngine;
using System;

[Serializable]
public class TalkingDataKeys
{
    public string GameVersion;
    public string Key;
    public string HttpPath;
    public string WebProtocolVersion;
}
