/*
 * Tests the WaveformAudio reader, writer and player against small WAV files built byte by byte in
 * a temporary folder for each test. Reads go through Read, ToShortMono and then GetData. Writes
 * are checked by reading the file back. Playback is checked by the bytes the stub device writes to
 * the file named in WINMM_WAVEOUT, which the tests set and clear around each use.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;
using Zentelix.WaveformAudio;

namespace Zentelix.Tests
{
    /// <summary>
    /// L7, L8：テストが書いた .wav を WaveformAudio で読み書きし，再生はデバイスの代わり（stubs/winmm）に渡す
    /// </summary>
    public class WaveformAudioTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID-named folder for each test instance, removed with its contents in Dispose.
        /// </summary>
        private readonly string dir_ = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        public void Dispose() { Directory.Delete(dir_, true); }

        // PCM の RIFF WAVE ファイルを書く
        private string Wav(int channels, int bits, int fs, byte[] data, ushort tag = 1)
        {
            var path = Path.Combine(dir_, Guid.NewGuid() + ".wav");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                int block = channels * bits / 8;
                // The RIFF size counts "WAVE" (4 bytes), the fmt chunk with its header (24), the
                // data chunk header (8) and the data.
                w.Write("RIFF".ToCharArray()); w.Write(4 + 24 + 8 + data.Length); w.Write("WAVEfmt ".ToCharArray());
                // The fmt chunk is 16 bytes: format tag (1 is PCM), channels, rate, bytes per
                // second = rate × block, block size and bits. For example, stereo 16-bit at 8000
                // Hz gives a block of 4 and 32000 bytes per second.
                w.Write(16); w.Write(tag); w.Write((ushort)channels); w.Write(fs); w.Write(fs * block);
                w.Write((ushort)block); w.Write((ushort)bits);
                w.Write("data".ToCharArray()); w.Write(data.Length); w.Write(data);
            }
            return path;
        }

        private static byte[] Bytes(params short[] x) => x.SelectMany(BitConverter.GetBytes).ToArray();

        [Theory]
        [InlineData(2, new short[] { 1000, 3000, -2000, 2000, 30000, -30000 }, new short[] { 2000, 0, 0 })]
        [InlineData(1, new short[] { 1000, -2000, 32767 }, new short[] { 1000, -2000, 32767 })]
        public void ReadsSixteenBitFilesAndConvertsToMono(int channels, short[] samples, short[] mono)
        {
            var wav = new WaveformAudio.WaveformAudio();
            Assert.True(wav.Read(Wav(channels, 16, 8000, Bytes(samples))));
            Assert.Equal((mono.Length, 8000, channels), (wav.Length, wav.SamplingFrq, wav.NumberOfChannels));
            wav.ToShortMono();
            var yn = new short[mono.Length];
            Assert.Equal(mono.Length, wav.GetData(yn));
            Assert.Equal(mono, yn);
        }

        [Theory]
        [InlineData(1, new byte[] { 0, 128, 255 }, new float[] { -32768, 0, 32512 })]
        [InlineData(2, new byte[] { 255, 255, 0, 0, 128, 0 }, new float[] { 32512, -32768, -16384 })]
        public void ReadsEightBitFilesAndRescalesToSixteenBits(int channels, byte[] data, float[] mono)
        {
            var wav = new WaveformAudio.WaveformAudio();
            Assert.True(wav.Read(Wav(channels, 8, 11025, data)));
            Assert.Equal((mono.Length, 11025, channels), (wav.Length, wav.SamplingFrq, wav.NumberOfChannels));
            wav.ToShortMono();
            var yn = new float[mono.Length];
            wav.GetData(yn);
            Assert.Equal(mono, yn);
        }

        [Fact]
        public void SetDataWriteAndReadGiveTheSameSamples()
        {
            var xn = new short[] { 1, -2, 3, 32767, -32768 };
            var path = Path.Combine(dir_, "out.wav");
            var wav = new WaveformAudio.WaveformAudio();
            wav.SetData(xn, 22050);
            Assert.True(wav.Write(path));

            var back = new WaveformAudio.WaveformAudio();
            Assert.True(back.Read(path));
            // Data written after SetData reads back as one channel at the given rate.
            Assert.Equal((5, 22050, 1), (back.Length, back.SamplingFrq, back.NumberOfChannels));
            back.ToShortMono();
            var yn = new short[5];
            back.GetData(yn);
            Assert.Equal(xn, yn);
        }

        [Fact]
        public void PlayHandsTheDeviceTheConvertedBytesAndPlayOriginalTheFileBytes()
        {
            var played = Path.Combine(dir_, "played.raw");
            Environment.SetEnvironmentVariable("WINMM_WAVEOUT", played);
            try
            {
                var data = Bytes(1000, 3000, -2000, 2000);
                var wav = new WaveformAudio.WaveformAudio();
                wav.Read(Wav(2, 16, 8000, data));
                wav.ToShortMono();
                Assert.True(wav.Play());
                wav.WaitEndOfPlay();
                Assert.False(wav.IsPlay);
                // Play hands over the mono bytes, here the two averaged frames 2000 and 0, while
                // PlayOriginal hands over the file's stereo data unchanged.
                Assert.Equal(Bytes(2000, 0), File.ReadAllBytes(played));

                File.Delete(played);
                Assert.True(wav.PlayOriginal());
                wav.WaitEndOfPlay();
                Assert.Equal(data, File.ReadAllBytes(played));
            }
            finally { Environment.SetEnvironmentVariable("WINMM_WAVEOUT", null); }
        }

        // 再生中のオブジェクトはテストのスタックから参照しない（Mono はスタックから指される物を動かさない）
        private WaveformAudio.WaveformAudio playing_;

        /// <summary>
        /// Keeping StartPlaying out of line means the new object is referenced only by the field,
        /// not by the test method's frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartPlaying(short[] xn)
        {
            playing_ = new WaveformAudio.WaveformAudio();
            playing_.SetData(xn, 4000);
            Assert.True(playing_.Play());
        }

        [Fact]
        public void PlaybackKeepsItsBufferAndHeaderThroughAGarbageCollectionAndResetPlayStopsIt()
        {
            var played = Path.Combine(dir_, "played.raw");
            Environment.SetEnvironmentVariable("WINMM_WAVEOUT", played);
            try
            {
                // 4000 Hz で 0.75 秒の音。バッファは 6000 バイトで，大きなオブジェクトとして固定される大きさより小さい
                var xn = Enumerable.Range(0, 3000).Select(i => (short)(i * 7)).ToArray();
                StartPlaying(xn);
                // 再生中に GC で動かし，空いた所を新しい配列で埋める
                GC.Collect();
                // About 8 MB of 1000-byte arrays fill memory freed by the collection, so data at
                // any old, freed address is overwritten before playback ends.
                var fill = Enumerable.Range(0, 8000).Select(i => new byte[1000]).ToArray();
                Assert.True(playing_.IsPlay);
                // Waiting on a background thread with a 5 s limit turns a hang into a failed
                // assertion.
                var wait = new Thread(() => playing_.WaitEndOfPlay()) { IsBackground = true };
                wait.Start();
                Assert.True(wait.Join(5000));
                // The device must have received the samples unchanged.
                Assert.Equal(Bytes(xn), File.ReadAllBytes(played));

                File.Delete(played);
                StartPlaying(xn);
                playing_.ResetPlay();
                Assert.False(playing_.IsPlay);
                // After ResetPlay the device file is either missing or shorter than the full 6000
                // bytes.
                Assert.True(!File.Exists(played) || File.ReadAllBytes(played).Length < 6000);
            }
            finally { Environment.SetEnvironmentVariable("WINMM_WAVEOUT", null); }
        }

        [Fact]
        public void EachFailureShowsItsMessageAndReturnsFalse()
        {
            var wav = new WaveformAudio.WaveformAudio();
            var notRiff = Path.Combine(dir_, "text.wav");
            File.WriteAllText(notRiff, "not a RIFF WAVE file");
            // A missing file, a file that is not RIFF, and a fmt tag of 3 instead of PCM must each
            // give one message and false.
            foreach (var path in new[] { Path.Combine(dir_, "missing.wav"), notRiff, Wav(1, 16, 8000, Bytes(1), tag: 3) })
            {
                bool ok = true;
                Assert.Single(MessageBoxes.Answer(() => ok = wav.Read(path)));
                Assert.False(ok);
            }
            int n = -1;
            // After only failed reads, GetData shows a message and returns 0, and Write fails with
            // a message.
            Assert.Single(MessageBoxes.Answer(() => n = wav.GetData(new short[1])));
            Assert.Equal(0, n);
            Assert.Single(MessageBoxes.Answer(() => Assert.False(wav.Write(Path.Combine(dir_, "empty.wav")))));
        }
    }
}
