// Stand-in for the AppMetrica push plugin's Android client: no push service is reached; the token is one this stand-in issues for the install, made once and kept in a file under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public class YandexAppMetricaPushAndroid : IYandexMetricaPush
{
    private string _path;
    private string _token;

    public void Initialize()
    {
    }

    public string Token
    {
        get
        {
            // Read once for each install folder; the push screen asks for it every frame.
            string path = Path.Combine(Application.persistentDataPath, "push-token.txt");
            if (path != _path)
            {
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Application.persistentDataPath);
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                }
                _token = File.ReadAllText(path);
                _path = path;
            }
            return _token;
        }
    }
}
