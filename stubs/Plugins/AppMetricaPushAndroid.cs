// Stand-in for the AppMetrica push plugin's Android client: no push service is reached; the token is one this stand-in issues for the install, made once and kept in a file under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public class YandexAppMetricaPushAndroid : IYandexMetricaPush
{
    public void Initialize()
    {
    }

    public string Token
    {
        get
        {
            string path = Path.Combine(Application.persistentDataPath, "push-token.txt");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(path, Guid.NewGuid().ToString("N"));
            }
            return File.ReadAllText(path);
        }
    }
}
