// Stand-in for the Unity player's executable: boots the game, runs its frames in real time
// (30 a second) and feeds it the commands typed on standard input, one a line, between frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace UnityPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();

            Host.realTime = true;
            Host.Boot();
            Stopwatch clock = Stopwatch.StartNew();
            double next = 0;
            while (!Host.quit)
            {
                string line;
                if (lines.TryTake(out line) && line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                    Console.WriteLine(Host.Execute(line));
                    next = clock.Elapsed.TotalSeconds;
                }
                if (Host.quit)
                {
                    break;
                }
                Host.Frame();
                next += Host.FrameTime;
                double wait = next - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
                else if (wait < -1)
                {
                    next = clock.Elapsed.TotalSeconds;
                }
            }
            return 0;
        }
    }
}
