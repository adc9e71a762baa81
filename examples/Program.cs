/*
 * Reads the WAV named by the first argument, converts it to mono, filters each sample with AleLMS,
 * writes the result to the second path and plays it. Returns 2 for a wrong argument count, 1 if
 * reading or writing fails, otherwise 0.
 */
using System;
using Zentelix.Filter;
using Zentelix.WaveformAudio;

namespace AleLmsExample
{
    /// <summary>
    /// 使い方：AleLmsExample.exe 入力.wav 出力.wav
    /// 入力をモノラルに変換し，AleLMS（適応線スペクトル強調器）で雑音を除いて書き出し，再生する。
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("使い方: AleLmsExample.exe 入力.wav 出力.wav");
                return 2;
            }
            var wav = new WaveformAudio();
            if (!wav.Read(args[0]))
                return 1;
            wav.ToShortMono();
            // The buffer is sized after the mono conversion.
            var xn = new float[wav.Length];
            wav.GetData(xn);

            // 遅延 2，次数 32，ステップサイズ 0.01。振幅を ±1 に正規化して処理する
            var ale = new AleLMS(2, 32, 0.01);
            var yn = new float[xn.Length];
            // For example, a sample of 16384 enters the filter as 0.5.
            for (int n = 0; n < xn.Length; n++)
                yn[n] = 32767.0f * ale.Execute(xn[n] / 32768.0f);

            wav.SetData(yn, wav.SamplingFrq);
            if (!wav.Write(args[1]))
                return 1;
            wav.Play();
            wav.WaitEndOfPlay();
            Console.WriteLine("{0} サンプルを {1} に書き出して再生しました。", yn.Length, args[1]);
            return 0;
        }
    }
}
