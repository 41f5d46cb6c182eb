/*
 * The web client the crawling robots use: a WebClient whose requests give up after Timeout
 * milliseconds. DOWNLOAD_TIMER_CONTROLE is the time the robots allow one page.
 */
using System;
using System.Net;

namespace ContactExpress
{
    public class WebDownload : WebClient
    {
        public int DOWNLOAD_TIMER_CONTROLE = 15000;

        public int Timeout { get; set; } = 15000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            request.Timeout = Timeout;
            return request;
        }
    }
}
