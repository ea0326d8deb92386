/*
 * Internal callback type that reports progress for an ID and answers through a bool callback.
 */
using System;
using GooglePlayGames;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);    
}
