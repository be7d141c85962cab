// The start: plays the engine's part for one component on a 640x960 screen.
// http_proxy=http://127.0.0.1:PORT dotnet run --file example/Example.cs -- SLOT [X Y]
#:project ../Swelen.csproj
using UnityEngine;

Screen.width = 640;
Screen.height = 960;
Swelen swelen = new Swelen { slotIdentifier = args[0], banner_style = new GUIStyle() };
swelen.SendMessage("Start");
Texture2D image = swelen.banner_style.normal.background;
Console.WriteLine("banner image: " + (image == null ? 0 : image.bytes.Length) + " bytes");
Vector2 tap = args.Length > 2 ? new Vector2(float.Parse(args[1]), float.Parse(args[2])) : new Vector2(Screen.width / 2, Screen.height - 50);
Event.current = new Event { type = EventType.MouseUp, mousePosition = tap };
swelen.SendMessage("OnGUI");
