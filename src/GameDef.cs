/// <summary>
/// データテーブルで用いる定数定義クラス
/// ※基本値が入っている列の定数に関しては、インポート時に基本値から代入されます。末尾に「!=」がついています。
/// </summary>
public class GameDef
{
	/// <summary>レスポンスコード成功</summary>
	public const int RES_CODE_SUCCESS						= 0;
	/// <summary>iOSレシートの検証失敗</summary>
	public const int RES_CODE_IAP_VERIFY_FAILURE			= 301;

	/// <summary>通知ウィンドウ種別 情報</summary>
	public const int RES_TYPE_INFO							= 0;
	/// <summary>通知ウィンドウ種別 一般エラー(リトライor設定戻し)</summary>
	public const int RES_TYPE_NORMAL						= 1;
	/// <summary>通知ウィンドウ種別 致命エラー</summary>
	public const int RES_TYPE_FATAL							= 2;
	/// <summary>通知ウィンドウ種別 メンテナンス開始</summary>
	public const int RES_TYPE_MAINTENANCE					= 3;

	/// <summary>言語 日本語</summary>
	public const int LANGUAGE_JA							= 0;
	/// <summary>言語 台湾中国語</summary>
	public const int LANGUAGE_TW							= 1;
	/// <summary>言語のMAX値</summary>
	public const int LANGUAGE_MAX							= 2;

	/// <summary>プラットフォーム種別 指定なし</summary>
	public const int PLATFORM_NONE							= 0;
	/// <summary>プラットフォーム種別 iOS</summary>
	public const int PLATFORM_IOS							= 1;
	/// <summary>プラットフォーム種別 Android</summary>
	public const int PLATFORM_ANDROID						= 2;
	/// <summary>プラットフォーム種別 VITA</summary>
	public const int PLATFORM_VITA							= 3;

	/// <summary>ストア指定なし</summary>
	public const int STORE_NONE								= 0;
	/// <summary>ストア　App Store</summary>
	public const int STORE_APP_STORE						= 1;
	/// <summary>ストア　Google Play</summary>
	public const int STORE_GOOGLE_PLAY						= 2;
	/// <summary>ストア　PS Store</summary>
	public const int STORE_PSSTORE							= 3;

	/// <summary>レアリティ 未選択</summary>
	public const int RARITY_NONE							= 0;
	/// <summary>レアリティ ★1</summary>
	public const int RARITY_1								= 1;
	/// <summary>レアリティ ★2</summary>
	public const int RARITY_2								= 2;
	/// <summary>レアリティ ★3</summary>
	public const int RARITY_3								= 3;
	/// <summary>レアリティ ★4</summary>
	public const int RARITY_4								= 4;
	/// <summary>レアリティ ★5</summary>
	public const int RARITY_5								= 5;
	/// <summary>レアリティ ★6</summary>
	public const int RARITY_6								= 6;
	/// <summary>レアリティ 最大</summary>
	public const int RARITY_MAX								= 7;

	/// <summary>カード最大枚数</summary>
	public const int CARD_MAX								= 200;

	/// <summary>プレゼントボックス保持最大枚数</summary>
	public const int PRESENT_BOX_MAX_SIZE					= 200;

	/// <summary>クルーの所持スペシャリスト効果 効果なし</summary>
	public const int CREW_SPECIALIST_NONE					= 0;
	/// <summary>クルーの所持スペシャリスト効果 HP変動</summary>
	public const int CREW_SPECIALIST_HP_CHANGE				= 1;
	/// <summary>クルーの所持スペシャリスト効果 ATK変動</summary>
	public const int CREW_SPECIALIST_ATK_CHANGE				= 2;
	/// <summary>クルーの所持スペシャリスト効果 砲撃手のATK強化</summary>
	public const int CREW_SPECIALIST_CANNONEER_ATK			= 3;
	/// <summary>クルーの所持スペシャリスト効果 砲撃手のATKスピード強化</summary>
	public const int CREW_SPECIALIST_CANNONEER_ATK_SPEED	= 4;
	/// <summary>クルーの所持スペシャリスト効果 船へのダメージ変動</summary>
	public const int CREW_SPECIALIST_DAMAGE_CHANGE_SHIP		= 5;
	/// <summary>クルーの所持スペシャリスト効果 ヒーローへのダメージ変動</summary>
	public const int CREW_SPECIALIST_DAMAGE_CHANGE_HERO		= 6;
	/// <summary>クルーの所持スペシャリスト効果 MONSTERへのダメージ変動</summary>
	public const int CREW_SPECIALIST_DAMAGE_CHANGE_MONSTER	= 7;
	/// <summary>クルーの所持スペシャリスト効果 シップダメージ減少</summary>
	public const int CREW_SPECIALIST_DAMAGE_CUT_SHIP		= 8;
	/// <summary>クルーの所持スペシャリスト効果 ヒーローダメージ減少</summary>
	public const int CREW_SPECIALIST_DAMAGE_CUT_HERO		= 9;
	/// <summary>クルーの所持スペシャリスト効果 モンスターダメージ減少</summary>
	public const int CREW_SPECIALIST_DAMAGE_CUT_MONSTER		= 10;
	/// <summary>クルーの所持スペシャリスト効果 戦技再使用時間短縮</summary>
	public const int CREW_SPECIALIST_SKILL_RELOAD			= 11;
	/// <summary>クルーの所持スペシャリスト効果 移動速度強化</summary>
	public const int CREW_SPECIALIST_MOVE_SPEED				= 12;
	/// <summary>クルーの所持スペシャリスト効果 水中移動速度強化</summary>
	public const int CREW_SPECIALIST_SWIM_SPEED				= 13;
	/// <summary>クルーの所持スペシャリスト効果 クリティカル</summary>
	public const int CREW_SPECIALIST_CRITICAL				= 14;
	/// <summary>クルーの所持スペシャリスト効果 獲得経験値強化</summary>
	public const int CREW_SPECIALIST_EXP_CHANGE				= 15;
	/// <summary>クルーの所持スペシャリスト効果 麻痺耐性</summary>
	public const int CREW_SPECIALIST_PARALYSIS_RESIST		= 16;
	/// <summary>クルーの所持スペシャリスト効果 毒耐性</summary>
	public const int CREW_SPECIALIST_POISON_RESIST			= 17;
	/// <summary>クルーの所持スペシャリスト効果 デバフ耐性</summary>
	public const int CREW_SPECIALIST_DEBUFF_RESIST			= 18;

	/// <summary>アイテムのスタック上限 なし</summary>
	public const int ITEM_UNIT_NONE							= 0;
	/// <summary>アイテムのスタック上限 小分け所持可能</summary>
	public const int ITEM_UNIT_KO							= 1;
	/// <summary>アイテムのスタック上限 一括所持可能</summary>
	public const int ITEM_UNIT_MAI							= 2;
	/// <summary>アイテムのスタック上限 一括所持数＆一個ずつ所持するのを分ける</summary>
	public const int ITEM_UNIT_TAI							= 3;

	/// <summary>ランドマークの種類 なし</summary>
	public const int LANDMARKTYPE_NONE						= 0;
	/// <summary>ランドマークの種類 酒場</summary>
	public const int LANDMARKTYPE_PUB						= 1;
	/// <summary>ランドマークの種類 造船場</summary>
	public const int LANDMARKTYPE_BUILDERSHUT				= 2;
	/// <summary>ランドマークの種類 宿屋</summary>
	public const int LANDMARKTYPE_INN						= 3;
	/// <summary>ランドマークの種類 訓練所</summary>
	public const int LANDMARKTYPE_TRAININGCAMP				= 4;
	/// <summary>ランドマークの種類 ゴールド船</summary>
	public const int LANDMARKTYPE_GOLDSHIP					= 5;
	/// <summary>ランドマークの種類 食料船</summary>
	public const int LANDMARKTYPE_FOODSHIP					= 6;
	/// <summary>ランドマークの種類 神殿</summary>
	public const int LANDMARKTYPE_TEMPLE					= 7;
	/// <summary>ランドマークの種類 市場</summary>
	public const int LANDMARKTYPE_MARKET					= 8;
	/// <summary>ランドマークの種類 温泉</summary>
	public const int LANDMARKTYPE_HOTSPRING					= 9;
	/// <summary>ランドマークの種類 風車</summary>
	public const int LANDMARKTYPE_WINDMILL					= 10;
	/// <summary>ランドマークの種類 豪邸</summary>
	public const int LANDMARKTYPE_MANSION					= 11;
	/// <summary>ランドマークの種類 天文台</summary>
	public const int LANDMARKTYPE_OBSERVATORY				= 12;
	/// <summary>ランドマークの種類 大聖堂</summary>
	public const int LANDMARKTYPE_CATHEDRAL					= 13;
	/// <summary>ランドマークの種類 宝石店</summary>
	public const int LANDMARKTYPE_JEWELRY_STORE				= 14;
	/// <summary>ランドマークの種類 灯台</summary>
	public const int LANDMARKTYPE_LIGHTHOUSE				= 15;
	/// <summary>ランドマークの種類 大砲</summary>
	public const int LANDMARKTYPE_CANNON					= 16;
	/// <summary>ランドマークの種類 噴水</summary>
	public const int LANDMARKTYPE_FOUNTAIN					= 17;
	/// <summary>ランドマークの種類 ゼスの像</summary>
	public const int LANDMARKTYPE_STATUE_OF_ZETH			= 18;
	/// <summary>ランドマークの種類 サーカス</summary>
	public const int LANDMARKTYPE_CIRCUS_TENT				= 19;
	
	
	/// <summary>報酬種類 なし</summary>
	public const int PRIZE_TYPE_NONE						= 0;
	/// <summary>報酬種類 ゴールド</summary>
	public const int PRIZE_TYPE_GOLD						= 1;
	/// <summary>報酬種類 食料</summary>
	public const int PRIZE_TYPE_FOOD						= 2;
	/// <summary>報酬種類 CP</summary>
	public const int PRIZE_TYPE_CP							= 3;
	/// <summary>報酬種類 船</summary>
	public const int PRIZE_TYPE_SHIP						= 4;
	/// <summary>報酬種類 船パーツ</summary>
	public const int PRIZE_TYPE_SHIP_OBJECT					= 5;
	/// <summary>報酬種類 ヒーロー</summary>
	public const int PRIZE_TYPE_HERO						= 6;
	/// <summary>報酬種類 クルー</summary>
	public const int PRIZE_TYPE_CREW						= 7;
	/// <summary>報酬種類 スタミナ回復ポーション</summary>
	public const int PRIZE_TYPE_STAMINA_RECOVERY_POTION		= 8;
	/// <summary>報酬種類 PvP回復ポーション</summary>
	public const int PRIZE_TYPE_PVP_RECOVERY_POTION			= 9;
	/// <summary>報酬種類 ガチャチケット</summary>
	public const int PRIZE_TYPE_GACHA_TICKET				= 10;
	/// <summary>報酬種類 ゴールド資源チケット(1,000)</summary>
	public const int PRIZE_TYPE_GOLD_RESOURCE_TICKET_1000	= 11;
	/// <summary>報酬種類 ゴールド資源チケット(5,000)</summary>
	public const int PRIZE_TYPE_GOLD_RESOURCE_TICKET_5000	= 12;
	/// <summary>報酬種類 ゴールド資源チケット(10,000)</summary>
	public const int PRIZE_TYPE_GOLD_RESOURCE_TICKET_10000	= 13;
	/// <summary>報酬種類 食料資源チケット(1,000)</summary>
	public const int PRIZE_TYPE_FOOD_RESOURCE_TICKET_1000	= 14;
	/// <summary>報酬種類 食料資源チケット(5,000)</summary>
	public const int PRIZE_TYPE_FOOD_RESOURCE_TICKET_5000	= 15;
	/// <summary>報酬種類 食料資源チケット(10,000)</summary>
	public const int PRIZE_TYPE_FOOD_RESOURCE_TICKET_10000	= 16;
	/// <summary>報酬種類 船図面</summary>
	public const int PRIZE_TYPE_SHIP_DESIGN_DRAWING			= 17;
	/// <summary>報酬種類 ヒーロー手配書</summary>
	public const int PRIZE_TYPE_HERO_WANTED_POSTER			= 18;
	/// <summary>報酬種類 スタミナ回復</summary>
	public const int PRIZE_TYPE_STAMINA_RECOVERY			= 19;
	/// <summary>報酬種類 ランドマーク</summary>
	public const int PRIZE_TYPE_LANDMARK					= 20;
	/// <summary>報酬種類 ゴールド資源チケット(300)</summary>
	public const int PRIZE_TYPE_GOLD_RESOURCE_TICKET_300	= 21;
	/// <summary>報酬種類 ゴールド資源チケット(2,000)</summary>
	public const int PRIZE_TYPE_GOLD_RESOURCE_TICKET_2000	= 22;
	/// <summary>報酬種類 食料資源チケット(300)</summary>
	public const int PRIZE_TYPE_FOOD_RESOURCE_TICKET_300	= 23;
	/// <summary>報酬種類 食料資源チケット(2,000)</summary>
	public const int PRIZE_TYPE_FOOD_RESOURCE_TICKET_2000	= 24;
	/// <summary>報酬種類 PvP回復</summary>
	public const int PRIZE_TYPE_PVP_RECOVERY			= 25;
	/// <summary>報酬種類 無料ガチャポイント</summary>
	public const int PRIZE_TYPE_FREE_GACHA_POINT			= 26;
	/// <summary>報酬種類 タウン装飾ポイント</summary>
	public const int PRIZE_TYPE_DECORATION_POINT			= 27;
	/// <summary>サル
	public const int PRIZE_TYPE_MONKEY						= 100;
	/// <summary>オウム
	public const int PRIZE_TYPE_PARROT						= 200;
	/// <summary>サルレディ
	public const int PRIZE_TYPE_MONKEY_LADY					= 300;
	/// <summary>ゴールド資源チケット番号</summary>
	public const int PRIZE_TYPE_GOLD_RESOURCE_TICKET		= 1000;
	/// <summary>食料資源チケット番号</summary>
	public const int PRIZE_TYPE_FOOD_RESOURCE_TICKET		= 2000;

	/// <summary>ショップの購入制限 なし</summary>
	public const int SHOP_BUY_CONDITION_NONE				= 0;
	/// <summary>ショップの購入制限 個人での購入数でカウント</summary>
	public const int SHOP_BUY_CONDITION_USER_COUNT			= 1;
	/// <summary>ショップの購入制限 全員での購入数でカウント</summary>
	public const int SHOP_BUY_CONDITION_ALL_USER_SUM		= 2;

	/// <summary>ショップの商品効果 なし クライアント無演出</summary>
	public const int SHOPITEM_EFFECT_NONE					= 0;
	/// <summary>ショップの商品効果 商品鑑定 クライアント無演出</summary>
	public const int SHOPITEM_EFFECT_ITEM					= 1;
	/// <summary>ショップの商品効果 カード枚数拡張 クライアント無演出</summary>
	public const int SHOPITEM_EFFECT_CARD_CAPACITY_UP		= 2;
	/// <summary>ショップの商品効果 スタミナ回復</summary>
	public const int SHOPITEM_EFFECT_RECOVER_STAMINA		= 3;
	/// <summary>ショップの商品効果 PvP回復</summary>
	public const int SHOPITEM_EFFECT_RECOVER_POWER			= 4;
	/// <summary>ショップの商品効果 継続プレイ権（使ってない）</summary>
	public const int SHOPITEM_EFFECT_CONTINUE				= 5;
	/// <summary>ショップの商品効果 獲得キャラクイベント開始</summary>
	public const int SHOPITEM_EFFECT_CHARACTER				= 6;
	/// <summary>ショップの商品効果 獲得キャラクイベント開始</summary>
	public const int SHOPITEM_EFFECT_PRIZEPACK				= 7;

	/// <summary>CP購入報酬 追加条件 なし</summary>
	public const int CP_BUY_PRIZE_ADD_TYPE_NONE						= 0;
	/// <summary>CP購入報酬 追加条件 常時付与</summary>
	public const int CP_BUY_PRIZE_ADD_TYPE_ALWAYS					= 1;
	/// <summary>CP購入報酬 追加条件 1日1回だけ付与</summary>
	public const int CP_BUY_PRIZE_ADD_TYPE_DAILY					= 2;
	/// <summary>CP購入報酬 追加条件 キャンペーン中に初回だけ付与</summary>
	public const int CP_BUY_PRIZE_ADD_TYPE_FIRST_IN_CAMPAIGN		= 3;
	/// <summary>CP購入報酬 追加条件 ゲーム開始から今までに一度も購入	していない場合のみ付与</summary>
	public const int CP_BUY_PRIZE_ADD_TYPE_FIRST_FROM_BEGIN			= 4;
	
	/// <summary>CPBUY年齢確認状態 未確認</summary>
	public const int CPBUY_QUALIFY_STATE_NONE						= 0;
	/// <summary>CPBUY年齢確認状態 確認済</summary>
	public const int CPBUY_QUALIFY_STATE_CONFIRMED					= 1;
	/// <summary>CPBUY年齢確認状態 確認済(未成年)</summary>
	public const int CPBUY_QUALIFY_STATE_AGE_QUALIFIED				= 2;
	
	/// <summary>CPBUY購入確認失敗していた時の判定不能 商品コード未登録</summary>	※ 他の判定不能error_noとかぶっているので使用時は注意
	public const int CPBUY_FAILURE_NO_PRODUCT_ID					= 11;
	/// <summary>CPBUY購入確認失敗していた時の判定不能 商品毎固有識別ID不一致</summary>
	public const int CPBUY_FAILURE_TRANSACTIONID_MISMATCH			= 12;
	/// <summary>CPBUY購入確認失敗していた時の判定不能 未登録トランザクション</summary>
	public const int CPBUY_FAILURE_REQUEST_NOT_REGISTERED			= 13;
	
	/// <summary>CPBUY購入確認失敗していた時の失敗条件 ステータスコード確認に失敗</summary>
	public const int CPBUY_FAILURE_STATUS_CODE						= 101;
	
	/// <summary>CPBuy購入確認失敗していた時、間違いの場合の失敗条件 検証不正</summary>
	public const int CPBUY_FAILURE_VERIFICATION						= 201;
	/// <summary>CPBuy購入確認失敗していた時、間違いの場合の失敗条件 未購入</summary>
	public const int CPBUY_FAILURE_NOT_PURCHASE						= 202;
	/// <summary>CPBuy購入確認失敗していた時、間違いの場合の失敗条件 処理済のトランザクション</summary>
	public const int CPBUY_FAILURE_ORDER_ALREADY_PROCESSED			= 203;
	
	/// <summary>CP購入報酬 付与先 なし</summary>
	public const int CP_DESTINATION_NONE							= 0;
	/// <summary>CP購入報酬 付与先 所持資源</summary>
	public const int CP_DESTINATION_USER_RESOURCE					= 1;
	/// <summary>CP購入報酬 付与先 プレゼントボックス</summary>
	public const int CP_DESTINATION_PRESENTBOX						= 2;
	
	/// <summary>NEW表示種別　プレゼント</summary>
	public const int BADGE_MAIL_BOX						= 1;
	/// <summary>NEW表示種別　PvPログ</summary>
	public const int BADGE_PVP_LOG						= 2;
	/// <summary>NEW表示種別　実績</summary>
	public const int BADGE_ACHIEVEMENT					= 4;
	
	/// <summary>NEW表示種別　デイリーミッション</summary>
	public const int BADGE_DAILY_MISSION				= 8;
	/// <summary>NEW表示種別　フレンド</summary>
	public const int BADGE_FRIEND						= 16;
	/// <summary>NEW表示種別　CPショップ</summary>
	public const int BADGE_CP_SHOP						= 32;
	
	/// <summary>クエスト種別 無し</summary>
	public const int QUEST_NONE							= 0;
	/// <summary>クエスト種別 メインストーリー</summary>
	public const int QUEST_MAIN							= 1;
	/// <summary>クエスト種別 サブストーリー</summary>
	public const int QUEST_SUB							= 2;
	/// <summary>クエスト種別 特殊ストーリー</summary>
	public const int QUEST_SPECIAL						= 3;
	/// <summary>クエスト種別 キャラクエスト</summary>
	public const int QUEST_CHARACTER					= 4;
	/// <summary>クエスト種別 フリークエスト</summary>
	public const int QUEST_FREE							= 5;
	/// <summary>クエスト種別 イベントクエスト</summary>
	public const int QUEST_EVENT						= 6;
	/// <summary>クエスト種別 季節クエスト</summary>
	public const int QUEST_WEEKLY						= 7;
	/// <summary>クエスト種別 フレンドシェアクエスト</summary>
	public const int QUEST_FRIEND_SHARE					= 8;
	/// <summary>クエスト種別 遠征クエスト</summary>
	public const int QUEST_EXPEDITION					= 9;
	/// <summary>クエスト種別 宝の地図クエスト</summary>
	public const int QUEST_TREASURE						= 10;
	/// <summary>クエスト種別 遠征宝の地図クエスト</summary>
	public const int QUEST_EXPEDITION_TREASURE			= 11;
	
	/// <summary>シリーズ種別 通常ストーリー</summary>
	public const int MAP_SERIES_NORMAL					= 1;
	/// <summary>シリーズ種別 イベントストーリー</summary>
	public const int MAP_SERIES_EVENT					= 2;
	/// <summary>シリーズ種別 遠征ストーリー</summary>
	public const int MAP_SERIES_EXPEDITION				= 3;
	/// <summary>シリーズ種別 冒険中バナー</summary>
	public const int MAP_SERIES_ADVENT					= 4;
	/// <summary>シリーズ種別 イベント開始時期までモンスターによって経済封鎖される</summary>
	public const int MAP_SERIES_TRAVEL					= 5;

	/// <summary>ガチャポイント種別 なし</summary>
	public const int GACHA_POINT_TYPE_NONE				= 0;
	/// <summary>ガチャポイント種別 無料引き</summary>
	public const int GACHA_POINT_TYPE_FREE				= 1;
	/// <summary>ガチャポイント種別 アイテム購入</summary>
	public const int GACHA_POINT_TYPE_ITEM				= 2;
	/// <summary>ガチャポイント種別 CP購入</summary>
	public const int GACHA_POINT_TYPE_CP				= 3;
	/// <summary>ガチャポイント種別 まとめ引き</summary>
	public const int GACHA_POINT_TYPE_MATOME			= 4;
	
	/// <summary>ガチャ取得報酬判別サーバ実装案 なし</summary>
	public const int GACHA_DISP_GET_STATUS_DISP_NG_GET_NG				= 0;
	/// <summary>ガチャ取得報酬判別サーバ実装案 通常のガチャ物排出</summary>
	public const int GACHA_DISP_GET_STATUS_DISP_OK_GET_OK				= 1;
	/// <summary>ガチャ取得報酬判別サーバ実装案 プレイヤーレベル制限</summary>
	public const int GACHA_DISP_GET_STATUS_DISP_OK_GET_NG_LEVEL			= 2;
	/// <summary>ガチャ取得報酬判別サーバ実装案 クエストクリア制限</summary>
	public const int GACHA_DISP_GET_STATUS_DISP_OK_GET_NG_DUNGEON		= 3;
	/// <summary>ガチャ取得報酬判別サーバ実装案 アイテム使用時 その他条件に引っかかったので通常のガチャ物排出ではないが、何かは排出する状態</summary>
	public const int GACHA_DISP_GET_STATUS_DISP_OK_GET_OK_TICKET_ONLY	= 4;
	
	/// <summary> ガチャポイントの割引判定 なし </summary>
	public const int GACHA_DISCOUNT_TYPE_NONE				= 0;
	/// <summary> ガチャポイントの割引判定 初回 </summary>
	public const int GACHA_DISCOUNT_TYPE_FIRSTTIME			= 1;
	/// <summary> ガチャポイントの割引判定 毎日 </summary>
	public const int GACHA_DISCOUNT_TYPE_DAILY				= 2;

	/// <summary> マップ範囲種別 メインストーリー </summary>
	public const int MAP_TYPE_HUB						= 1;
	/// <summary> マップ範囲種別 遠征宝の地図クエスト </summary>
	public const int MAP_TYPE_TREASURE					= 2;
	/// <summary> マップ範囲種別 トレジャーストーリー </summary>
	public const int MAP_TYPE_TOWN						= 3;
	/// <summary> マップ範囲種別 PVP戦闘(現在未対応) </summary>
	public const int MAP_TYPE_PVP						= 4;
	
	/// <summary> アトムキャンペーン 連番配布 </summary>
	public const int ATOM_CAMPAIGN_NORMAL_SERIAL		= 0;
	/// <summary> アトムキャンペーン 単体配布 </summary>
	public const int ATOM_CAMPAIGN_NORMAL_SINGLE		= 1;
	/// <summary> アトムキャンペーン 事前登録 </summary>
	public const int ATOM_CAMPAIGN_PRE_REGISTRATION		= 2;
	/// <summary> アトムキャンペーン 事前登録(特典２ユーザ用:お友達招待専用報酬) </summary>
	public const int ATOM_CAMPAIGN_PRE_REGISTRATION_EXT	= 3;
	/// <summary> アトムキャンペーン お友達招待 : 招待する側 </summary>
	public const int ATOM_CAMPAIGN_INVITE				= 4;
	/// <summary> アトムキャンペーン お友達招待 : 招待される側 </summary>
	public const int ATOM_CAMPAIGN_INVITED				= 5;
	/// <summary> アトムキャンペーン ガチャ報酬付き事前登録 : 報酬付き </summary>
	public const int ATOM_CAMPAIGN_PRE_REGISTRATION_GACHA	= 6;

	/// <summary> サーバ環境種別 両方 </summary>
	public const int ATOM_SERVER_ENV_TYPE_BOTH			= 0;
	/// <summary> サーバ環境種別 sandboxのみ </summary>
	public const int ATOM_SERVER_ENV_TYPE_SANDBOX		= 1;
	/// <summary> サーバ環境種別 serviceのみ </summary>
	public const int ATOM_SERVER_ENV_TYPE_SERVICE		= 2;

	/// <summary> クエスト戦闘回復判定(コンティニュー) </summary>
	public const int QUEST_BATTLE_RECOVERY_TYPE_CONTINUE		= 1;
	/// <summary> クエスト戦闘回復判定(全回復) </summary>
	public const int QUEST_BATTLE_RECOVERY_TYPE_FULL_RECOVERY	= 2;

	/// <summary> サーバ環境種別 両方 </summary>
	public const int CPSHOP_SERVER_ENV_TYPE_BOTH				= 0;
	/// <summary> サーバ環境種別 sandboxのみ </summary>
	public const int CPSHOP_SERVER_ENV_TYPE_SANDBOX				= 1;
	/// <summary> サーバ環境種別 serviceのみ </summary>
	public const int CPSHOP_SERVER_ENV_TYPE_SERVICE				= 2;

	/// <summary> サーバ環境種別 sandboxのみ </summary>
	public const int GOOGLE_PLAY_SERVICE_SERVER_ENV_TYPE_SANDBOX				= 1;
	/// <summary> サーバ環境種別 serviceのみ </summary>
	public const int GOOGLE_PLAY_SERVICE_SERVER_ENV_TYPE_SERVICE				= 2;
	
	/// <summary> ログインボーナス オフセット時間（5時は 5 を設定） </summary>
	public const int LOGIN_BONUS_OFFSET_HOUR			= 5;
}
