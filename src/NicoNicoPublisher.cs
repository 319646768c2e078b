using System.Collections.Generic;
using NicoNicoMiniJSON;
using UnityEngine;

/// <summary>
/// ニコニコ生放送用の生配信を行うための NicoNicoPublisher を生成する WrapperObject を管理するラッパークラスです。
/// NicoNicoPublisher は 生配信でやり取りを行うクラスです。
/// </summary>
public abstract class NicoNicoPublisher
{
    /// <summary>
    /// 配信番組データを保持します。
    /// </summary>
    public class Program
    {
        /// <summary>
        /// 配信番組の情報一覧を保持します。
        /// </summary>
        public class Statistics
        {
            /// <summary>
            /// 番組視聴数。
            /// </summary>
            public int WatchCount;

            /// <summary>
            /// コメント数。
            /// </summary>
            public int CommentCount;

            /// <summary>
            /// タイムシフト予約数。
            /// </summary>
            public int TimeshiftReservationCount;

            /// <summary>
            /// Parses a JSON object and fills the counts; if the text is not an object, all three
            /// counts stay at 0.
            /// </summary>
            public Statistics(string json)
            {
                // The "as" cast yields null for arrays, scalars or unparsable text, so only an
                // object reaches init.
                Dictionary<string, object> dictionary = Json.Deserialize(json) as Dictionary<string, object>;
                if(null != dictionary)
                {
                    init(dictionary);
                }
            }

            /// <summary>
            /// Used when the statistics object is already parsed as part of the program JSON.
            /// </summary>
            public Statistics(Dictionary<string, object> dictionary)
            {
                init(dictionary);
            }

            /// <summary>
            /// Every key must be present and numeric: a missing key throws KeyNotFoundException,
            /// and a non-integer value fails the cast.
            /// </summary>
            private void init(Dictionary<string, object> dictionary)
            {
                // Json.Deserialize を通すと勝手に int が long になっちゃうので
                WatchCount = (int)(long)dictionary["watch_count"];
                // The (int) cast truncates, so a count above int.MaxValue wraps rather than
                // failing.
                CommentCount = (int)(long)dictionary["comment_count"];
                TimeshiftReservationCount = (int)(long)dictionary["timeshift_reservation_count"];
            }
        }

        /// <summary>
        /// 配信番組ID。
        /// </summary>
        public string ProgramId;

        /// <summary>
        /// 配信番組のタイトル。
        /// </summary>
        public string Title;

        /// <summary>
        /// 配信番組の説明。
        /// </summary>
        public string ProgramDescription;

        /// <summary>
        /// 配信番組のサムネイルURL。
        /// </summary>
        public string ThumbnailURL;

        /// <summary>
        /// 配信番組の情報一覧。
        /// </summary>
        public Statistics ProgramStatistics;

        /// <summary>
        /// 配信番組情報の初期化。
        /// </summary>
        /// <param name="json">
        /// <returns>配信の番組情報を保持データクラス。</returns>
        public Program(string json)
        {
            // If the JSON is not an object, every field stays null and ProgramStatistics is never
            // created.
            Dictionary<string, object> jsonDictionary = Json.Deserialize(json) as Dictionary<string, object>;
            if(null != jsonDictionary)
            {
                // The four string keys must exist; a JSON null value yields a null string, while a
                // missing key throws.
                ProgramId = (string)jsonDictionary["program_id"];
                Title = (string)jsonDictionary["title"];
                ProgramDescription = (string)jsonDictionary["program_description"];
                ThumbnailURL = (string)jsonDictionary["thumbnail_url"];
                // A missing "statistics" key throws, but a null or non-object value leaves
                // ProgramStatistics null.
                Dictionary<string, object> statisticsDictionary = jsonDictionary["statistics"] as Dictionary<string, object>;
                if(null != statisticsDictionary)
                {
                    ProgramStatistics = new Statistics(statisticsDictionary);
                }
            }
        }
    }

    /// <summary>
    /// 配信されたコメントデータを保持します。
    /// </summary>
    public class Comment
    {
        /// <summary>
        /// コメントの表示位置。
        /// </summary>
        public enum Position
        {
            /// <summary>
            /// 表示位置を移動させずに中央に表示させます。
            /// </summary>
            Center,

            /// <summary>
            /// 表示位置を上部に表示させます。
            /// </summary>
            Top,

            /// <summary>
            /// 表示位置を下部に表示させます。
            /// </summary>
            Bottom,
        }

        /// <summary>
        /// コメントの文字サイズ。
        /// </summary>
        public enum Size
        {
            /// <summary>
            /// 標準サイズ。
            /// </summary>
            Medium,

            /// <summary>
            /// 大サイズ。
            /// </summary>
            Big,

            /// <summary>
            /// 小サイズ。
            /// </summary>
            Small,
        }

        /// <summary>
        /// コメント番号。
        /// </summary>
        public int Number;

        /// <summary>
        /// コメントの色。
        /// </summary>
        public Color Color;

        /// <summary>
        /// コメントのテキスト内容。
        /// </summary>
        public string Text;

        /// <summary>
        /// コメントの位置。
        /// </summary>
        public Position CommentPosition;

        /// <summary>
        /// コメントの大きさ。
        /// </summary>
        public Size CommentSize;

        /// <summary>
        /// コメントのビデオ位置(ms)。
        /// </summary>
        public int VPos;

        /// <summary>
        /// 自分のコメントか。
        /// </summary>
        public bool IsMine;

        /// <summary>
        /// 初期化。
        /// </summary>
        /// <param name="json">
        /// <returns>コメントデータクラス。</returns>
        public Comment(string json)
        {
            // If the JSON is not an object, every field keeps its default value: 0, a zero colour,
            // null text, Center and Medium.
            Dictionary<string, object> jsonDictionary = Json.Deserialize(json) as Dictionary<string, object>;
            if(null != jsonDictionary)
            {
                // Numbers arrive boxed as long, so each one is unboxed as long before being
                // narrowed to int.
                Number = (int)(long)jsonDictionary["number"];
                Text = (string)jsonDictionary["text"];
                // Casting to the enum accepts any integer, including values with no named member,
                // so nothing here checks the range.
                CommentPosition = (Position)(int)(long)jsonDictionary["position"];

                // The colour is expected as "#RRGGBBAA": one leading character is skipped, then
                // four two-digit hex bytes follow. For example, "#FF000080" gives red at alpha 128
                // (about half opacity).
                var hexColorString = (string)jsonDictionary["color"];
                // A string shorter than 9 characters makes Substring throw, and non-hex digits
                // make byte.Parse throw.
                var r = byte.Parse(hexColorString.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                var g = byte.Parse(hexColorString.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
                var b = byte.Parse(hexColorString.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
                var a = byte.Parse(hexColorString.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);
                // Color32 components run from 0 to 255 and convert to Color components from 0 to
                // 1, so an alpha of 255 becomes 1.0.
                Color = new Color32(r, g, b, a);

                // Any integer casts to the enum, as with the position above.
                CommentSize = (Size)(int)(long)jsonDictionary["size"];
                VPos = (int)(long)jsonDictionary["vpos"];
                // The unbox needs a JSON boolean; a 0/1 number here throws InvalidCastException.
                IsMine = (bool)jsonDictionary["is_mine"];
            }
        }
    }

    /// <summary>
    /// 配信エンコードの品質.
    /// </summary>
    public enum Quality
    {
        /// <summary>
        /// 音声重視、映像オフ.
        /// </summary>
        BestAudio,

        /// <summary>
        /// 音声重視、映像重要度低.
        /// </summary>
        BetterAudio,

        /// <summary>
        /// 標準、映像・音声ともに標準.
        /// </summary>
        Medium,

        /// <summary>
        /// 映像重視、音声重要度低.
        /// </summary>
        BetterVideo,

        /// <summary>
        /// 映像重視、音声オフ.
        /// </summary>
        BestVideo,
    }

    /// <summary>
    /// カメラソースの動作モード.
    /// </summary>
    public enum CameraMode
    {
        /// <summary>
        /// カメラを使用しない.
        /// </summary>
        Off,

        /// <summary>
        /// カメラ映像のみ使用する.
        /// </summary>
        CameraOnly,

        /// <summary>
        /// カメラ音声のみ使用する.
        /// </summary>
        MicrophoneOnly,

        /// <summary>
        /// カメラ映像とカメラ音声を使用する.
        /// </summary>
        CameraAndMicrophone,
    }

    /// <summary>
    /// 映像の合成レイアウト情報.
    /// </summary>
    public class VideoCompositionLayout
    {
        /// <summary>
        /// レイアウトパターン.
        /// </summary>
        public enum Pattern
        {
            /// <summary>
            /// 縦画面(720x1280)中央上端にカメラ映像を置いて、それ以外に背景画像を表示する.
            /// </summary>
            PortraitCenter,

            /// <summary>
            /// 横画面(1280x720)左上にカメラ映像を置いて、それ以外に背景画像を表示する.
            /// </summary>
            LandscapeTopLeft,
        }

        /// <summary>
        /// These fields are set only in the constructor, so a layout cannot change after it is
        /// created; to change it, assign a new instance.
        /// </summary>
        private Pattern layoutPattern;
        private Texture2D backgroundImageTexture;
        private bool enableBackgroundImageAnimation;

        /// <summary>
        /// コンストラクタ.
        /// パターンとして PortraitCenter または LandscapeTopLeft を指定し、
        /// パターンにマッチする背景画像を与えてください. パターンにマッチしない背景画像を与えると
        /// 正しく映像合成がなされない可能性があります.
        /// </summary>
        /// <param name="_pattern">レイアウトパターン.</param>
        /// <param name="_backgroundImageTexture">背景画像テクスチャ.</param>
        /// <param name="_animation">背景画像のアニメーション. 静止画テクスチャの場合は false を与えてください.</param>
        public VideoCompositionLayout(Pattern _pattern, Texture2D _backgroundImageTexture, bool _animation)
        {
            // No argument is checked, so a null texture or an image that does not match the
            // pattern is stored as given.
            this.layoutPattern = _pattern;
            this.backgroundImageTexture = _backgroundImageTexture;
            this.enableBackgroundImageAnimation = _animation;
        }

        /// <summary>
        /// レイアウトパターン.
        /// </summary>
        public Pattern LayoutPattern
        {
            get
            {
                return this.layoutPattern;
            }
        }

        /// <summary>
        /// 背景画像テクスチャ.
        /// </summary>
        public Texture2D BackgroundImageTexture
        {
            get
            {
                return this.backgroundImageTexture;
            }
        }

        /// <summary>
        /// 背景画像のアニメーション.
        /// </summary>
        public bool EnableBackgroundImageAnimation
        {
            get
            {
                return this.enableBackgroundImageAnimation;
            }
        }
    }

    /// <summary>
    /// 配信品質を取得または設定する。
    /// </summary>
    /// <value>配信の品質。</value>
    public abstract Quality PublishQuality { get; set; }

    /// <summary>
    /// カメラ入力を取得または設定する。
    /// </summary>
    /// <value>カメラ入力モード。</value>
    public abstract CameraMode PublishCameraMode { get; set; }

    /// <summary>
    /// マイクゲインを取得または設定する。0.0 - 10.0 の値をとることが出来る。
    /// </summary>
    /// <value>音声入力のゲイン</value>
    public abstract float MicrophoneGain { get; set; }

    /// <summary>
    /// 放送番組データを取得する。
    /// </summary>
    /// <value>放送番組データ</value>
    public abstract NicoNicoPublisher.Program PublishProgram { get; }

    /// <summary>
    /// 生放送の経過時間(ミリ秒)。
    /// </summary>
    /// <value>放送の経過時間。</value>
    public abstract float ElapsedTime { get; }

    /// <summary>
    /// 生放送の残り時間(ミリ秒）。
    /// </summary>
    /// <value>放送の残り時間。</value>
    public abstract float RemainingTime { get; }

    /// <summary>
    /// 放送自身のコメントをステージ上に表示するかを取得または設定する。
    /// </summary>
    /// <value><c>true</c> .</value>
    public abstract bool IsCommentVisible { get; set; }

    /// <summary>
    /// SetCommentStageRect()のレイアウト情報の変更。
    /// </summary>
    public abstract Rect CommentStageRect { get; set; }

    /// <summary>
    /// 放送中かを取得する。
    /// </summary>
    /// <value><c>true</c> 放送中.</value>
    public abstract bool IsPublishing { get; }

    /// <summary>
    /// 放送が一時停止しているかを取得する。
    /// </summary>
    /// <value><c>true</c> 一時停止中.</value>
    public abstract bool IsPaused { get; }

    /// <summary>
    /// 生放送を開始する。
    /// 放送の準備が出来次第生放送を開始し、生放送開始のトリガーとなる一連のプロセスを開始する。
    /// 放送準備が出来ない場合: プロセスを開始しない・FALSE を返す
    /// </summary>
    /// <returns><c>true</c>開始時 TRUE が返る.</returns>
    /// <c>false</c> 初期化未済時、または放送中に呼び出された時 FALSE が返る.
    public abstract bool StartPublishing();

    /// <summary>
    /// 生放送を停止する。
    /// </summary>
    /// <returns><c>true</c>停止時 TRUE が返る.</returns>
    /// <c>false</c> 初期化未済時、または放送中ない時に呼び出された時 FALSE が返る.
    public abstract bool StopPublishing();

    /// <summary>
    /// 放送を一時停止する。
    /// </summary>
    /// <returns><c>true</c>一時停止時 TRUE が返る.</returns>
    /// <c>false</c> 初期化未済時、または配信していない場合、既に一時停止中の時に呼び出された時 FALSE が返る.
    public abstract bool PausePublishing();

    /// <summary>
    /// 一時停止した放送を再開する。
    /// </summary>
    /// <returns><c>true</c> 一時停止を再開した時 TRUE が返る.</returns>
    /// <c>false</c> 放送を再開できない時 FALSE が返る.
    public abstract bool RestartPublishing();

    /// <summary>
    /// 放送者コメントを投稿する。
    /// </summary>
    /// <param name="comment">コメント.</param>
    public abstract void PostBroadcasterComment(string comment);

    /// <summary>
    /// 映像の合成レイアウト情報デフォルトは PortraitCenter と黒背景.
    /// </summary>
    public abstract VideoCompositionLayout PublishVideoCompositionLayout { get; set; }

    /// <summary>
    /// 配信番組データと Java の配信ラッパーから NicoNicoPublisher を生成する。
    /// </summary>
    /// <param name="programJson">配信番組データの JSON.</param>
    /// <param name="publishWrapperObject">Java の配信ラッパー.</param>
    /// <returns>生配信でやり取りを行う NicoNicoPublisher.</returns>
    public static NicoNicoPublisher Create(string programJson, AndroidJavaObject publishWrapperObject)
    {
        return new NicoNicoPublisherAndroid(new Program(programJson), publishWrapperObject);
    }
}
