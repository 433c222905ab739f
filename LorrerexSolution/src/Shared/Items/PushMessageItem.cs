/*
 * Holds the data for one push message: addressing, content, template identifiers, timing and
 * delivery options, with no logic of its own.
 */
using System;
using System.Collections.Generic;

namespace Lorrerex.Solution.Shared.Items
{
    public class PushMessageItem
    {
        /// <summary>
        /// Delivery options are public fields with preset values that each new instance starts
        /// with: three for AsyncRetry, five for AsyncDuration, logging on, Async and NonHttp off.
        /// </summary>
        public int AsyncRetry = 3;
        public int AsyncDuration = 5;
        public bool Resent = false;
        public bool LogResent = false;
        public bool EnableLogging = true;
        public bool Async = false;
        public bool NonHttp = false;

        public int? Id { get; set; }
        public string MessageId { get; set; }
        public string MessageType { get; set; }
        public int LinkId { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Body { get; set; }
        public string Tag { get; set; }
        public string Title { get; set; }
        public string Link { get; set; }
        public Dictionary<string, string> DataDictionary { get; set; }
        public string Data { get; set; }
        /// <summary>
        /// SentTime is non-nullable and reads as DateTime.MinValue until set, whereas ReceiveTime
        /// is null until set.
        /// </summary>
        public DateTime SentTime { get; set; }
        public string SentTimeText { get; set; }
        public int Ttl { get; set; }
        public string Token { get; set; }
        public bool IsRead { get; set; }
        public string Topic { get; set; }
        public DateTime? ReceiveTime { get; set; }
        public string Template { get; set; }
        public string TemplateId { get; set; }
        public string TemplateId2 { get; set; }
        public object ViewBag { get; set; }
        public bool ExportFile { get; set; }
    }
}
