/*
 * Serializable pair of title and body strings for a twist notification.
 */
using System;

namespace Roulette
{
    [Serializable]
    public class NotificationTwist
    {

        public string titleTwits;
        public string bodyTwists;
    }
}
