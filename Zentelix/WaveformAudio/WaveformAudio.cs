using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zentelix.WaveformAudio
{
	/// <summary>
	/// 波形オーディオ処理の基本クラス
	/// 短い音声を扱うには便利なクラスです．
	/// 
	/// ＷＡＶＥＦＯＲＭＡＵＤＩＯのＨＥＬＰセクションには次のようなことが書かれています．
	/// ｅｘ）ウェーブフォーマットファイルは一秒以内で再生できる程度の短いサウンドに使います。
	/// これより長いファイルを使った場合動作が遅くなったり、場合によっては途中で止まったりします。
	/// また、扱うファイルの容量は６４ＭＢが最大です。
	/// 作成者の環境（Ｗｉｎｄｏｗｓ９８）では６４ＭＢと設定しても実質６０ＭＢ程度しか扱えませんでし
	/// たので，容量を簡単に６０ＭＢに設定できるようにしました．
	/// </summary>
	public class WaveformAudio
	{
		private byte[] inBuffer_;							// 入力データ確保用バッファ
		private byte[] outBuffer_;							// 出力データ確保用バッファ
		private short[] xn_ = new short[0];			// 計算用バッファ（ToShortMono() までは空）

		private WAVEFORMATEX fmtIn_;						// 入力 WAVEFORMATEX（waveform-audio フォーマット情報を含む構造体）
		private WAVEFORMATEX fmtOut_;						// 出力 WAVEFORMATEX（waveform-audio フォーマット情報を含む構造体）
		private int nDataByte_;								// waveform-audio データについてのバイト数
		private int nData_;									// waveform-audio データについてのデータ数
		private bool flagOpen_;								// ウェーブフォームドライバのオープンに成功していれば true
																	// IsPlay（）でも使われる

		private IntPtr hwo_;								// ウェーブフォームドライバのハンドル
		private readonly WAVEHDR[] waveHeader_ = new WAVEHDR[1];	// ウェーブヘッダが格納される構造体（再生中は固定する）
		private GCHandle hOut_, hHeader_;					// 再生中の出力バッファとウェーブヘッダの固定

		private readonly int maxSize_;						// 扱うファイルサイズの最大値
		private readonly int sizeOfWAVEHDR_;			// waveOutPrepareHeader() の引数用
		private readonly int sizeOfWAVEFORMATEX_;	// mmioWrite() の引数用

		/// <summary>
		/// extern による winmm.dll の API 関数の定義
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		protected struct MMCKINFO
		{
			public uint ckid;
			public uint ckSize;					// ブロック内のデータのバイト数（MMCKINFO 構造体がサイズではない）
			public uint fccType;					// 第３、４文字列の文字コード
			public uint dwDataOffset;
			public uint dwFlags;
		};

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		protected struct WAVEFORMATEX
		{
			public ushort wFormatTag;				// 音声データの形式
			public ushort nChannels;				// サンプリングデータのチャンネル数
			public uint nSamplesPerSec;			// サンプリング周波数
			public uint nAvgBytesPerSec;			// データ転送速度
			public ushort nBlockAlign;			// データブロックの最小単位のバイト数
			public ushort wBitsPerSample;			// サンプリングの量子化ビット数
			public ushort cbSize;					// wBitsPerSample の次のフィールドのサイズ
															// 次のフィールドは使わない
		};

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		protected struct WAVEHDR
		{
			public IntPtr lpData;					// ポインタ
			public uint dwBufferLength;
			public uint dwBytesRecorded;
			public IntPtr dwUser;
			public uint dwFlags;
			public uint dwLoops;
			public IntPtr lpNext;
			public uint reserved;
		}
		
		[DllImport("winmm.dll")]
		protected static extern uint mmioAscend(IntPtr hmmio, ref MMCKINFO lpck, uint wFlags);
		[DllImport("winmm.dll")]
		protected static extern uint mmioClose(IntPtr hmmio, uint wFlags);
		[DllImport("winmm.dll")]
		protected static extern uint mmioCreateChunk(IntPtr hmmio, ref MMCKINFO lpcki, uint wFlags);
		[DllImport("winmm.dll")]
		protected static extern uint mmioDescend(IntPtr hmmio, ref MMCKINFO lpck, ref MMCKINFO lpckParent, uint wFlags);
		[DllImport("winmm.dll")]
		protected static extern uint mmioDescend(IntPtr hmmio, ref MMCKINFO lpck, uint lpcParant, uint wFlags);
		[DllImport("winmm.dll")]
		protected static extern uint mmioFlush(IntPtr hmmio, uint fuFlush);
		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		protected static extern IntPtr mmioOpen(string szFileName, IntPtr lpmmioinfo, uint dwOpenFlags);
		[DllImport("winmm.dll")]
		protected static extern int mmioRead(IntPtr hmmio, IntPtr pch, int cch);
		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		protected static extern int mmioRead(IntPtr hmmio, ref WAVEFORMATEX pch, int cch);
		[DllImport("winmm.dll")]
		protected static extern int mmioSeek(IntPtr hmmio, uint lOffset, int iOrigin);		//	Int64
		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		protected static extern uint mmioStringToFOURCC(string sz, uint wFlags);
		[DllImport("winmm.dll")]
		protected static extern int mmioWrite(IntPtr hmmio, IntPtr pch, int cch);
		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		protected static extern int mmioWrite(IntPtr hmmio, ref WAVEFORMATEX pch, int cch);

		[DllImport("winmm.dll")]
		protected static extern uint waveOutClose(IntPtr hwo);
		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		protected static extern uint waveOutOpen(ref IntPtr phwo, uint uDeviceID, ref WAVEFORMATEX pwfx, uint dwCallback, uint dwInstance, uint dwOpen);
		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		protected static extern uint waveOutPrepareHeader(IntPtr hwo, ref WAVEHDR pwh, uint cbwh);
		[DllImport("winmm.dll")]
		protected static extern uint waveOutReset(IntPtr hwo);
		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		protected static extern uint waveOutUnprepareHeader(IntPtr hwo, ref WAVEHDR pwh, uint cbwh);
		[DllImport("winmm.dll", CharSet = CharSet.Ansi)]
		protected static extern uint waveOutWrite(IntPtr hwo, ref WAVEHDR pwh, uint cbwh);

		//　winmm_.h および windows.h で定義されている定数
		protected const uint CALLBACK_NULL = 0x00000000;
		protected const int SEEK_SET = 0x0000;
		protected const uint MMIO_ALLOCBUF = 0x00010000;
		protected const uint MMIO_CREATE = 0x00001000;
		protected const uint MMIO_CREATERIFF = 0x00000020;
		protected const uint MMIO_FINDCHUNK = 0x00000010;
		protected const uint MMIO_FINDRIFF = 0x00000020;
		protected const uint MMIO_READ = 0x00000000;
		protected const uint MMIO_WRITE = 0x00000001;
		protected const uint MMSYSERR_NOERROR = 0;
		protected const uint WAVE_MAPPER = 0XFFFFFFFF;
		protected const uint WHDR_DONE = 0x00000001;

		/// <summary>
		/// ウェーブデータが格納されているバイナリファイル名についてデータを読み込む関数です．
		/// </summary>
		/// <param name="fileName">インポートするファイル名</param>
		/// <returns>データが読み込まれれば true</returns>
		public bool Read(string fileName)
		{
			//ファイルのオープン
			IntPtr hmmio = mmioOpen(fileName, IntPtr.Zero, MMIO_ALLOCBUF);
			if (hmmio == IntPtr.Zero)
				return ErrorMessage("ファイルのオープンに失敗しました．");

			MMCKINFO parentChunk = new MMCKINFO();
			parentChunk.fccType = mmioStringToFOURCC("WAVE", 0);
			// Passing 0 as the parent makes mmioDescend search from the current file position for
			// a RIFF chunk whose form type is WAVE.
			if (mmioDescend(hmmio, ref parentChunk, 0, MMIO_FINDRIFF) != MMSYSERR_NOERROR)
				return ErrorMessageClose("ウェーブフォームファイルではありません．", hmmio);

			// On every failure FmtChunk and DataChunk close hmmio themselves, so this method just
			// returns false. On success DataChunk also closes the file.
			if (!FmtChunk(hmmio, parentChunk))
				return false;		// fmt チャンク読み込み
			if (!DataChunk(hmmio, parentChunk))
				return false;		// data チャンク読み込み

			// Sample frames, not bytes: a data chunk of 44100 bytes with 16-bit stereo
			// (nBlockAlign 4) gives 11025 frames. FmtChunk has already rejected nBlockAlign 0, so
			// this cannot divide by zero.
			nData_ = nDataByte_ / fmtIn_.nBlockAlign;

			return true;
		}

		/// <summary>
		/// ウェーブデータをバイナリファイルにエクスポートする関数です．
		/// </summary>
		/// <param name="fileName">エクスポートするバイナリファイル名</param>
		/// <returns>ファイルに書き込まれれば true</returns>
		public bool Write(string fileName)
		{
			if (nData_ == 0)
				return ErrorMessage("データが準備されていません");

			// The byte count is recomputed from the output format, so it stays correct after
			// ToShortMono or SetData change the block size to 2.
			nDataByte_ = fmtOut_.nBlockAlign * nData_;
			IntPtr hmmio = mmioOpen(fileName, IntPtr.Zero, MMIO_ALLOCBUF | MMIO_CREATE | MMIO_WRITE);			// ファイルのオープン
			if (hmmio == IntPtr.Zero)
				return ErrorMessage("ファイルのオープンに失敗しました．");

			// ファイルを作成後、ファイルポインタをファイル先頭に戻しておく必要がある。
			mmioSeek(hmmio, 0, SEEK_SET);

			MMCKINFO parentChunk = new MMCKINFO();
			parentChunk.fccType = mmioStringToFOURCC("WAVE", 0);
			// A size of 0 is a placeholder; mmioAscend on parentChunk patches in the real RIFF
			// size once the children have been written.
			parentChunk.ckSize = 0;
			mmioCreateChunk(hmmio, ref parentChunk, MMIO_CREATERIFF);

			// fmt ブロック
			MMCKINFO fmtChunk = new MMCKINFO();
			fmtChunk.ckid = mmioStringToFOURCC("fmt", 0);
			// The fmt chunk is written at the full marshalled size of WAVEFORMATEX, including
			// cbSize.
			fmtChunk.ckSize = (uint)sizeOfWAVEFORMATEX_;
			mmioCreateChunk(hmmio, ref fmtChunk, 0);
			mmioWrite(hmmio, ref fmtOut_, sizeOfWAVEFORMATEX_);
			mmioAscend(hmmio, ref fmtChunk, 0);

			// data ブロック
			fmtChunk.ckid = mmioStringToFOURCC("data", 0);
			fmtChunk.ckSize = (uint)nDataByte_;
			mmioCreateChunk(hmmio, ref fmtChunk, 0);

			// The buffer is pinned so the garbage collector cannot move it while mmioWrite reads
			// from its address. It is unpinned right after the call.
			GCHandle hOut = GCHandle.Alloc(outBuffer_, GCHandleType.Pinned);
			int n = mmioWrite(hmmio, hOut.AddrOfPinnedObject(), nDataByte_);
			if (hOut.IsAllocated)
				hOut.Free();
			if (n != nDataByte_)
				return ErrorMessageClose("ファイルの書き込みに失敗しました．", hmmio);

			// Ascending both chunks in order, data first and then RIFF, writes the final chunk
			// sizes into their headers. Skipping either leaves a file with wrong sizes.
			mmioAscend(hmmio, ref fmtChunk, 0);			// data チャンクを閉じる
			mmioAscend(hmmio, ref parentChunk, 0);		//　親チャンクを閉じる
			mmioFlush(hmmio, 0);		// バッファの書き出し
			mmioClose(hmmio, 0);			//　ファイルを閉じる
			return true;
		}

		/// <summary>
		/// データを short 型モノラルデータに変換する関数です．
		/// 演算は short 型に変換してから行いますが
		/// データが大きくなりすぎるのを防ぐために 
		/// MoveUp() と MoveDown() で量子化ビットをシフトして（ビットシフト２回に短縮できますが有りなく）います．
		/// その結果，符号付き integer 型（２バイト）で演算していることになります．
		/// </summary>
		public void ToShortMono()
		{
			// Output is always one 16-bit sample per frame, whatever the input width or channel
			// count.
			xn_ = new short[nData_];
			if (fmtIn_.wBitsPerSample == 8)				// 8 BIT
			{
                short b;
				if (NumberOfChannels == 1)					// 8 BIT Mono
					for (int n = 0; (n < nData_); n++)
					{	b = GetByte(n);
                        // 8-bit PCM is unsigned with its midpoint at 128. Subtracting 128 and
                        // shifting left by 8 maps 0..255 onto -32768..32512.
                        xn_[n] = (short)(((b - 128) << 8));
					}
				else													// 8 BIT Stereo
					for (int n = 0; (n < nData_); n++)
					{	b = GetByte(2 * n);
                        b += GetByte(2 * n + 1);
                        // The two channels are summed (range 0..510), centred by 256, and shifted
                        // by 7 instead of 8, which averages them. For example, 255 and 255 give
                        // (510 - 256) << 7 = 32512.
                        xn_[n] = (short)(((b - 2 * 128) << (8 - 1)));
					}
			}
			else															// 16 BIT
			{
				if (NumberOfChannels == 1)					// 16 BIT Mono
					for (int n = 0; (n < nData_); n++)
						xn_[n] = GetShort(2 * n);
				else													// 16 BIT Stereo
					for (int n = 0; (n < nData_); n++)
                        xn_[n] = (short)((GetShort(4 * n) + GetShort(4 * n + 2)) / 2);
			}

			// 変換したデータを出力バッファにも書き込む（Play() と Write() が使う）
			SetOutBufferSize(nData_);
			for (int n = 0; n < nData_; n++)
				SetOutBuffer(xn_[n], n);

			// fmtOut_ にデータを設定
			fmtOut_.wFormatTag = fmtIn_.wFormatTag;
			fmtOut_.nChannels = 1;
			fmtOut_.nSamplesPerSec = fmtIn_.nSamplesPerSec;
			// The output is mono 16-bit, so bytes per second = 2 × rate; for example 44100 Hz
			// gives 88200.
			fmtOut_.nAvgBytesPerSec = 2 * fmtIn_.nSamplesPerSec;
			fmtOut_.nBlockAlign = 2;
			fmtOut_.wBitsPerSample = 16;
			fmtOut_.cbSize = fmtIn_.cbSize;
		}

		/// <summary>
		///　インポートしたデータを再生するメソッドです．
		/// </summary>
		/// <returns>再生が開始されれば true</returns>
		public bool PlayOriginal()
		{	return PlayAudio(fmtIn_, inBuffer_);
		}

		/// <summary>
		/// short 型モノラルデータに変換されたデータを再生するメソッドです．
		/// </summary>
		/// <returns>再生が開始されれば true</returns>
		public bool Play()
		{	return PlayAudio(fmtOut_, outBuffer_);
		}

		/// <summary>
		/// 再生終了を待てるメソッドです．
		/// </summary>
		public void WaitEndOfPlay()
		{
			// The busy-wait spins until the driver sets WHDR_DONE in waveHeader_; only then can the
			// header be unprepared and the buffer and header unpinned.
			while (IsPlay) ;						// 再生終了をデバイスが認識するまで待つ
			waveOutUnprepareHeader(hwo_, ref waveHeader_[0], (uint)sizeOfWAVEHDR_);
			waveOutClose(hwo_);
			flagOpen_ = false;
			Unpin();
		}

		/// <summary>
		/// waveOutWrite() 後，waveOutWrite() する前にこの関数を実行します。
		/// ・waveOutReset()
		///		再生されているウェーブフォームドライバのデバイスアクセスを終了
		/// ・waveOutClose()
		///		これによって頭出しされします．
		/// ・waveOutUnprepareHeader()
		///		waveOutPrepareHeader() のロック解消
		/// これは再生スレッドが中止された後に行う必要があります．このために，再生を中止可能なスレッドに
		/// しなければなりません．
		/// </summary>
		public void ResetPlay()
		{
			if (!flagOpen_)							// 一度も再生していない
				return;

			waveOutReset(hwo_);
			waveOutUnprepareHeader(hwo_, ref waveHeader_[0], (uint)sizeOfWAVEHDR_);
			waveOutClose(hwo_);
			Unpin();
			// Clearing the flag lets a later ResetPlay or the finalizer return early instead of
			// closing the handle a second time.
			flagOpen_ = false;						// waveOutOpen() で false に設定されているが
		}												//　マルチスレッドによる誤動作防止で再設定しておく

		#region Sound file handling methods.
		/// <summary>
		/// short 型モノラルデータに変換されたデータを配列にエクスポートをするメソッドです．
		/// </summary>
		/// <param name="yn"></param>
		/// <returns></returns>
		public int GetData(short[] yn)
		{
			// xn_ is empty until ToShortMono runs, so calling this earlier shows the message and
			// returns 0. yn must hold at least xn_.Length elements.
			if (xn_.Length == 0)
				ErrorMessage("変換されたデータが準備されていません．");
			else
				for (int n = 0; n < xn_.Length; n++)
					yn[n] = xn_[n];
			return xn_.Length;
		}

		/// <summary>
		/// short 型モノラルデータに変換されたデータを配列にエクスポートをするメソッドです．
		/// </summary>
		/// <param name="yn"></param>
		/// <returns></returns>
		public int GetData(float[] yn)
		{
			if (xn_.Length == 0)
				ErrorMessage("変換されたデータが準備されていません．");
			else
				for (int n = 0; n < xn_.Length; n++)
					yn[n] = xn_[n];
			return xn_.Length;
		}

		/// <summary>
		/// short 型モノラルデータを保有してかつ文字ごとに再生するプログラムのために用意しています．
		/// </summary>
		/// <param name="un"></param>
		/// <param name="fs"></param>
		public void SetData(short[] un, int fs)
		{
			SetWAVEFORMATEX_16M(fs);

			// Sample count comes from the array length; each short becomes 2 little-endian bytes
			// in outBuffer_.
			nData_ = un.Length;

			outBuffer_ = new byte[2 * nData_];
			for (int n = 0; n < nData_; n++)
                Array.Copy(BitConverter.GetBytes(un[n]), 0, outBuffer_, 2 * n, 2);
		}

		/// <summary>
		/// float 型を SetData（short un) 用に変換して利用できるようにしました．
		/// </summary>
		/// <param name="un"></param>
		/// <param name="fs"></param>
		public void SetData(float[] un, int fs)
		{
			SetWAVEFORMATEX_16M(fs);

			nData_ = un.Length;

			outBuffer_ = new byte[2 * nData_];
			for (int n = 0; n < nData_; n++)
			{	if ((un[n] < -32768) || (32767 < un[n]))
					{ nData_ = 0; ErrorMessage("short型で表せないデータです．"); return; 	}
                Array.Copy(BitConverter.GetBytes((short)un[n]), 0, outBuffer_, 2 * n, 2);
			}
		}
		#endregion

		#region constructor, destructor

		/// <summary>
		/// コンストラクタと同時に扱う最大ファイルサイズを指定できます．
		/// </summary>
		/// <param name="maxSize">最大ファイルサイズ（MB）</param>
		public WaveformAudio(int maxSize = 64)
		{
			flagOpen_ = false;
			// The limit is in megabytes; the default 64 gives 67108864 bytes.
			maxSize_ = maxSize * 1024*1024;
			sizeOfWAVEHDR_ = Marshal.SizeOf(typeof(WAVEHDR));
			sizeOfWAVEFORMATEX_ = Marshal.SizeOf(typeof(WAVEFORMATEX));
		}

		/// <summary>
		/// ResetPlay() 後にクラスを破棄するメソッドです．
		/// </summary>
		~WaveformAudio()
		{
			// The finalizer runs on the finalizer thread, so a device opened for playback is still
			// reset and closed if the object is collected.
			ResetPlay();
		}
		#endregion

		#region properties

		/// <summary>
		/// 再生中であれば true
		/// </summary>
		public bool IsPlay
		{
			get
			{	if (flagOpen_ == false)
					return false;
				// Playback is treated as finished only once the driver has set WHDR_DONE in the
				// header passed to waveOutWrite.
				return (waveHeader_[0].dwFlags & WHDR_DONE) != WHDR_DONE;
				// IsPlay の先頭で flagOpen_ == false を判定しているので
				// (waveHeader_[0].dwFlags & WHDR_DONE)（=1）で処理している
			}
		}

		public int Length { get { return nData_; } }					// データ数
		public int SamplingFrq { get { return (int)fmtIn_.nSamplesPerSec; } }	// サンプリング周波数
		public int NumberOfChannels { get { return fmtIn_.nChannels; } }		//	チャンネル数
		#endregion

		#region protected methods
		/// <summary>
		/// The byte is returned widened to short with no sign, 0..255, which the 8-bit offset
		/// arithmetic relies on.
		/// </summary>
		protected short GetByte(int n) { return inBuffer_[n]; }
		protected short GetShort(int n) { return BitConverter.ToInt16(inBuffer_, n); }

		/// <summary>
		/// MessageBox によるエラーメッセージを表示するほか
		/// この属性を継承したクラスを簡単に作れるようになりました．
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		protected bool ErrorMessage(string message)
		{
			MessageBox.Show(message, "*.wav 操作エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return false;
		}

		protected bool ErrorMessageClose(string message, IntPtr hmmio)
		{
			mmioClose(hmmio, 0);
			return ErrorMessage(message);
		}

		/// <summary>
		/// 出力バッファの最大長の設定ができるメソッドです．
		/// outBuffer_
		/// </summary>
		/// <param name="n"></param>
		protected void SetOutBufferSize(int n)
		{	nData_ = n;
			// This allocates 4 bytes per sample, twice what SetOutBuffer writes at 2 × n.
			outBuffer_ = new byte[2 * nData_ * 2];
		}

		/// <summary>
		/// 出力バッファにデータを書き込むメソッドです．
		/// </summary>
		/// <param name="x"></param>
		/// <param name="n"></param>
		protected void SetOutBuffer(short x, int n)
        { Array.Copy(BitConverter.GetBytes(x), 0, outBuffer_, 2 * n, 2);
        }

		/// <summary>
		/// ACCESSOR : 入力用 WAVEFORMATEX
		/// </summary>
		protected WAVEFORMATEX FormatIn { get { return fmtIn_; } }

		/// <summary>
		/// ACCESSOR : 出力用 WAVEFORMATEX
		/// </summary>
		protected WAVEFORMATEX FormatOut { set { fmtOut_ = value; } }
		#endregion

		#region private methods
		/// <summary>
		/// WAVEFORMATEX 構造体のメンバ変数を取り出して fmtIn_ に格納するメソッドです．
		/// </summary>
		/// <param name="hmmio"></param>
		/// <param name="parentChunk"></param>
		/// <returns></returns>
		private bool FmtChunk(IntPtr hmmio, MMCKINFO parentChunk)
		{
			MMCKINFO ckInfo = new MMCKINFO();
			ckInfo.ckid = mmioStringToFOURCC("fmt", 0);
			if (mmioDescend(hmmio, ref ckInfo, ref parentChunk, MMIO_FINDCHUNK) != MMSYSERR_NOERROR)
				return ErrorMessageClose("fmt チャンクが見つかりません．", hmmio);

			// Reading at most the struct size means fmt chunks with extra fields cannot overrun
			// fmtIn_, and shorter ones leave the remaining fields unchanged.
			int fmtSize = (int)Math.Min(ckInfo.ckSize, (uint)sizeOfWAVEFORMATEX_);
			if (mmioRead(hmmio, ref fmtIn_, fmtSize) == -1)
				return ErrorMessageClose("fmt チャンク読み取りエラー．", hmmio);

			mmioAscend(hmmio, ref ckInfo, 0);

			// Tag 1 is plain PCM, the only format handled. nBlockAlign is checked because Read
			// divides by it.
			if (fmtIn_.wFormatTag == 1)
			{	if (fmtIn_.nBlockAlign == 0)
					return ErrorMessageClose("fmt チャンクの内容が不正です．", hmmio);
				return true;
			}
			else
			{	fmtOut_.wFormatTag = fmtIn_.wFormatTag;
				return ErrorMessageClose("PCM 以外のデータ形式は扱えません．", hmmio);
			}
		}

		/// <summary>
		/// data ブロックからウェーブフォームデータを読み込んで inBuffer_ に格納するメソッドです．
		/// data ブロック（ウェーブデータ）が特定サイズ以上になると装置に付加がかかるらしい．
		/// 短い音声を扱うには便利なクラスです．
		/// </summary>
		/// <param name="hmmio"></param>
		/// <param name="parentChunk"></param>
		/// <returns></returns>
		private bool DataChunk(IntPtr hmmio, MMCKINFO parentChunk)
		{
			MMCKINFO dataChunk = new MMCKINFO();
			dataChunk.ckid = mmioStringToFOURCC("data", 0);
			if (mmioDescend(hmmio, ref dataChunk, ref parentChunk, MMIO_FINDCHUNK) != MMSYSERR_NOERROR)
				return ErrorMessageClose("data チャンクが見つかりません．", hmmio);
			nDataByte_ = (int)dataChunk.ckSize;
			
			// ckSize is unsigned, so a value above int.MaxValue turns negative after the cast. The
			// < 0 test catches that along with sizes over the configured maximum.
			if(nDataByte_ < 0 || nDataByte_ > maxSize_)
				return ErrorMessageClose("データ数が最大値（" + (maxSize_ / (1024*1024)).ToString() + "MBytes）以上です．", hmmio);

			inBuffer_ = new byte[nDataByte_];
			// The buffer is pinned for the duration of the native read so its address stays valid.
			GCHandle hIn = GCHandle.Alloc(inBuffer_, GCHandleType.Pinned);
			int n = mmioRead(hmmio, hIn.AddrOfPinnedObject(), nDataByte_);
			if (hIn.IsAllocated)
				hIn.Free();
			if(n != nDataByte_)
				return ErrorMessageClose("data チャンク読み取りエラー．", hmmio);

			mmioClose(hmmio, 0);
			return true;
		}

		/// <summary>
		///　指定されたフォーマットで引数のデータを再生するメソッドです．
		/// </summary>
		/// <param name="fmt"></param>
		/// <param name="buffer"></param>
		/// <returns></returns>
		private bool PlayAudio(WAVEFORMATEX fmt, byte[] buffer)
		{
			if (fmt.wFormatTag != 1)
				return ErrorMessage("PCM 以外のデータ形式は扱えません．");

			// Any earlier playback is stopped and its device closed first, so hwo_ and waveHeader_
			// can be reused for the new buffer.
			ResetPlay();		// 一旦再生を終了して前回の再生内容を中止により読み込んでおく

			if (waveOutOpen(ref hwo_, WAVE_MAPPER, ref fmt, 0, 0, CALLBACK_NULL) != MMSYSERR_NOERROR)
				return ErrorMessage("ウェーブフォームドライバをオープンできません．");
			flagOpen_ = true;

			// ウェーブヘッダ情報を waveHeader_ に放り込む
			// The device reads the buffer and sets WHDR_DONE in the header while it plays, so both
			// stay pinned until Unpin() after the device is closed.
			hOut_ = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			hHeader_ = GCHandle.Alloc(waveHeader_, GCHandleType.Pinned);
			waveHeader_[0].lpData = hOut_.AddrOfPinnedObject();
			// Buffer length is computed from nData_ frames. For PlayOriginal this uses the input
			// block size, so it matches the bytes read.
			waveHeader_[0].dwBufferLength = (uint)(fmt.nBlockAlign * nData_);
			waveHeader_[0].dwFlags = 0;
			waveHeader_[0].dwLoops = 0;

			uint ret = waveOutPrepareHeader(hwo_, ref waveHeader_[0], (uint)sizeOfWAVEHDR_);
			if (ret != MMSYSERR_NOERROR)
			{	ErrorMessage("ウェーブヘッダの初期化に失敗しました．");
				waveOutClose(hwo_);
				flagOpen_ = false;
				Unpin();
				return false;
			}

			waveOutWrite(hwo_, ref waveHeader_[0], (uint)sizeOfWAVEHDR_);
			return true;
		}

		private void Unpin()
		{
			if (hOut_.IsAllocated)
				hOut_.Free();
			if (hHeader_.IsAllocated)
				hHeader_.Free();
		}

		private void SetWAVEFORMATEX_16M(int fs)
		{
			fmtOut_.wFormatTag = 1;
			fmtOut_.nChannels = 1;
			fmtOut_.nSamplesPerSec = (uint)fs;
			fmtOut_.nAvgBytesPerSec = (uint)(2 * fs);
			fmtOut_.nBlockAlign = 2;
			fmtOut_.wBitsPerSample = 16;
			fmtOut_.cbSize = 0;
		}
		#endregion
	}
}
