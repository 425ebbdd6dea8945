// The start: builds the scene and plays it from typed commands on standard input, one a line,
// until the input ends.
Session session = new Session();
System.Console.Write(Session.Help);
string line;
while ((line = System.Console.ReadLine()) != null)
{
    if (System.Console.IsInputRedirected)
        System.Console.WriteLine("> " + line);
    System.Console.Write(session.Run(line));
}
