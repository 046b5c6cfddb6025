using System;

namespace ZenleRia
{
    public static class AppLog
    {
        /// <summary>
        /// Выводит сообщение одной строкой в консоль
        /// </summary>
        public static void MessageInfo(string message)
        {
            Console.WriteLine(message);
        }
    }
}
