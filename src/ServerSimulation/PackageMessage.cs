/*
 * Collects MessageBase items in the order they are added; each handler shown builds one and
 * serialises the whole object as its reply.
 */
using System.Collections.Generic;

namespace ServerSimulation
{
    /// <summary>
    /// 服务器批量消息，序列化为 {"messages":[...]}
    /// </summary>
    public class PackageMessage
    {
        public List<MessageBase> messages = new List<MessageBase>();

        public void addMessage(MessageBase message)
        {
            messages.Add(message);
        }

        public void clear()
        {
            messages.Clear();
        }
    }
}
