// Stand-in for the Android phone: starts SyreRa as the phone does, then prints the screen after
// each action and reads the user's actions from standard input.
using System.Collections.Concurrent;
using SyreRa.Core.BackgroundServices.TimeClock;

namespace SyreRa.Host;

public static class Program
{
    const string Help = """
        actions:  tap <number or text>          a button, row, tab, toolbar item, switch or tappable text
                  type <number or field> = <text>   types into a field ("type Email = a@b.c")
                  done <number or field>        presses the keyboard's done key in a field
                  pick <number or picker> = <item>  chooses in a picker, date or time
                  sign <number or text>         draws a stroke on a signature pad
                  hold <number or text>         a long press on a button, row or tappable text
                  answer <button or text>       answers the open alert, action sheet or prompt
                  choose <file name>            chooses a file in the open file or photo picker (the first when none is named)
                  back                          the phone's back button
                  alarm                         the background job's alarm goes off now (sends queued clock-ins)
                  network off | network on      turns the phone's network off or on
                  wait                          lets the app work a few seconds more
                  quit
        """;

    public static int Main(string[] args)
    {
        // The server stand-in's address, which ClientConstants.Init reads (SYRERA_SERVER).
        if (args.Length > 0) Environment.SetEnvironmentVariable("SYRERA_SERVER", args[0]);
        var phone = new Phone(Environment.GetEnvironmentVariable("SYRERA_PHONE_DATA")
            ?? Path.Combine(Path.GetTempPath(), "syrera-phone"));
        var screen = new Screen(phone);
        phone.Start(CreateMauiApp);

        // Lines come in on their own thread, so the app's work keeps running while nobody types.
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Console.WriteLine(Help);
        var shown = "";
        var acted = true;
        while (true)
        {
            // After an action the app gets up to 10 s to settle; between lines, a second at a time.
            phone.Pump(maxMilliseconds: acted ? 10000 : 1000);
            acted = false;
            var now = screen.Render();
            if (now != shown) Console.Write(shown = now);
            if (!lines.TryTake(out var line, 200))
            {
                if (lines.IsCompleted) return 0;
                continue;
            }
            Console.WriteLine($"> {line}");
            if (!Do(phone, screen, line.Trim())) return 0;
            shown = "";
            acted = true;
        }
    }

    /// <summary>
    /// The host's own platform services for the app (the Android build passes its
    /// PlatformInitializer), and the app as MauiProgram builds it.
    /// </summary>
    public static MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp(new HostPlatformInitializer());

    /// <summary>
    /// One action; false on quit.
    /// </summary>
    public static bool Do(Phone phone, Screen screen, string line) => Act(phone, screen, line) != null;

    /// <summary>
    /// One action: true when something on the screen took it, false when nothing did (it says
    /// so), null on quit.
    /// </summary>
    public static bool? Act(Phone phone, Screen screen, string line)
    {
        var verb = line.Split(' ', 2)[0].ToLowerInvariant();
        var rest = line.Length > verb.Length ? line[(verb.Length + 1)..] : "";
        var parts = rest.Split('=', 2);
        var done = verb switch
        {
            "tap" => screen.Act(rest, ""),
            "type" or "pick" when parts.Length == 2 => screen.Act(parts[0], parts[1].Trim()),
            "done" => screen.Act(rest, null),
            "sign" => screen.Sign(rest),
            "hold" => screen.Hold(rest),
            "answer" => Answer(phone, rest.Trim()),
            "choose" => phone.Choose(rest.Trim()),
            "back" => Run(phone.Back),
            "network" when rest.Trim() is "off" or "on" => Run(() => Essentials.Network.Turn(rest.Trim() == "on")),
            "alarm" => phone.Services.GetService<IBackgroundJobService>() is HostBackgroundJobService { IsScheduled: true } job ? Run(() => job.Ring()) : false,
            "wait" => Run(() => phone.Pump(3000)),
            "quit" or "exit" => null,
            "help" => Run(() => Console.WriteLine(Help)),
            "" => true,
            _ => false
        };
        if (done == false) Console.WriteLine($"(nothing on the screen answers \"{line}\"; type help for the actions)");
        return done;
    }

    static bool? Answer(Phone phone, string answer) => phone.Answer(answer);

    static bool? Run(Action action)
    {
        action();
        return true;
    }
}
