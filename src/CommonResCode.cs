/// <summary>
/// API レスポンス 共通 result
/// </summary>
public class CommonResCode
{
	/// <summary>
	/// Zero is the only success code; the negative codes below are session-wide failures, while
	/// positive codes are specific to a request.
	/// </summary>
	public const int SUCCESS								= 0;
	/// <summary>
	/// クライアントに表示
	/// </summary>
	public const int ERROR									= -1;
	/// <summary>
	/// サーバが落ちた
	/// </summary>
	public const int FATAL_ERROR							= -2;
	/// <summary>
	/// セッションタイムアウト、再ログイン
	/// </summary>
	public const int SESSION_TIMEOUT						= -3;
	/// <summary>
	/// メンテナンス中
	/// </summary>
	public const int MAINTENANCE_NOW						= -4;
	/// <summary>
	/// 接続先のサーバに通信できない
	/// </summary>
	public const int CONNECTION_ERROR						= -5;
	/// <summary>
	/// 別の端末でログイン
	/// </summary>
	public const int DOUBLE_LOGIN							= -6;
	/// <summary>
	/// データバージョン更新
	/// </summary>
	public const int DATA_VERSION_UPDATE					= -7;

	/// <summary>
	/// アクセス制限
	/// </summary>
	public const int ACCESS_RESTRICTION						= 10;
	/// <summary>
	/// JSONパースエラー
	/// </summary>
	public const int JSON_ERROR								= 100;

	/// <summary>認証失敗</summary>
	public const int AUTH_ERROR								= 200;
	/// <summary>ログインサーバにログイン失敗</summary>
	public const int LOGIN_ERROR							= 201;
	/// <summary>端末識別子空</summary>
	public const int UUID_EMPTY								= 202;
	/// <summary>アカウントID空</summary>
	public const int ACCOUNT_ID_EMPTY						= 203;
	/// <summary>認証エラー</summary>
	public const int SECURE_ID_CHECK_FAILURE				= 204;
	/// <summary>端末識別子認証失敗</summary>
	public const int UUID_CHECK_FAILURE						= 205;
	/// <summary>ブラックリストに登録されているユーザー</summary>
	public const int BAN_USER								= 206;
	/// <summary>端末識別子登録済み</summary>
	public const int UUID_ALREADY_REGISTERED				= 207;
	/// <summary>アカウントID登録済み</summary>
	public const int ACCOUNT_ID_ALREADY_REGISTERED			= 208;
	/// <summary>WHITELIST に CB から提供された userHash が存在しない。※利用不可</summary>
	public const int CB_USERHASH_NOTFOUND_WHITELIST			= 209;
	/// <summary>引き継ぎパスワードの長さが短い</summary>
	public const int TRANSFER_PASSWORD_LENGTH_SHORT			= 210;
	/// <summary>引き継ぎパスワードの長さが長い</summary>
	public const int TRANSFER_PASSWORD_LENGTH_LONG			= 211;
	/// <summary>引き継ぎパスワードのクールダウン時間が足りない</summary>
	public const int TRANSFER_PASSWORD_COOLTIME				= 212;
	/// <summary>引き継ぎパスワードが存在しない</summary>
	public const int TRANSFER_PASSWORD_NOT_EXIST			= 213;
	/// <summary>引き継ぎパスワードが間違っている</summary>
	public const int TRANSFER_PASSWORD_DIFFER				= 214;
	/// <summary>引き継ぐプラットフォームが異なる</summary>
	public const int TRANSFER_PASSWORD_OTHER_PLATFORM		= 215;
	/// <summary>流通促進キャンペーン約款未同意エラー</summary>
	public const int LOGIN_LIMIT_FOR_TRAFFIC				= 216;

	/// <summary>プラットフォームが不正（GoogleplayとiOSで異なるプラットフォームからの課金を検出した場合）</summary>
	public const int IAP_PLATFORM_MISMATCH					= 300;
	/// <summary>購入確認失敗</summary>
	public const int IAP_VERIFY_FAILURE						= 301;
	/// <summary>生年月日が登録されていない課金</summary>
	public const int IAP_BIRTHDATE_NOT_REGISTERED			= 311;	// 年齢認証未クリア（生年月日未登録

	/// <summary>入力された招待コードに一致するユーザが存在しない</summary>
	public const int INVITE_CODE_NOT_EXIST					= 400;
}
