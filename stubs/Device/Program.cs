// Stand-in for the phone: starts the app's launcher activity (the class marked
// [Activity(MainLauncher = true)]) on the phone's UI thread, then reads one command a line from
// standard input and prints the screen after each: tap TEXT, type FIELD = TEXT, back, answer BUTTON,
// wait TEXT, sleep, resume, screen, quit.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Host;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var launcher = typeof(SelveRen.App.Droid.MainActivity).Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(launcher);
            var screen = new Screen();
            Phone.Ui.InvokeAsync(() => activity.PerformCreate(null)).Wait();
            screen.Settle();
            screen.Print();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                Console.WriteLine($"> {line}");
                var verb = line.Split(' ')[0];
                var argument = line.Substring(verb.Length).Trim();
                try
                {
                    switch (verb)
                    {
                        case "quit":
                            return 0;
                        case "tap":
                            screen.OnUi(() => screen.Tap(argument));
                            break;
                        case "type":
                            var parts = argument.Split(new[] { '=' }, 2);
                            screen.OnUi(() => screen.Type(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : ""));
                            break;
                        case "back":
                            screen.OnUi(screen.Back);
                            break;
                        case "answer":
                            screen.OnUi(() => screen.Answer(argument));
                            break;
                        case "wait":
                            screen.WaitFor(argument, TimeSpan.FromSeconds(30));
                            break;
                        case "sleep":
                            // sleep and resume call only PerformPause and PerformResume, whereas a
                            // phone also stops an activity it sends to the background and starts
                            // it again on return.
                            screen.OnUi(activity.PerformPause);
                            break;
                        case "resume":
                            screen.OnUi(activity.PerformResume);
                            break;
                        case "screen":
                            break;
                        default:
                            Console.WriteLine($"unknown command: {verb}");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"! {(ex.InnerException ?? ex).Message}");
                }

                screen.Settle();
                screen.Print();
            }

            return 0;
        }
    }
}
