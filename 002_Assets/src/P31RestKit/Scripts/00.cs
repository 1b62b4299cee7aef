/*
 * These are shared enums, two interfaces and one delegate covering accounts, connections,
 * analytics, levels, purchases and tickets, and none of it runs code itself. Members without
 * explicit values are numbered from 0 in declaration order. Inserting, removing or reordering a
 * member therefore renumbers every later member, and an unset field of any of these types reads as
 * the first member.
 */
using System;

/// <summary>
/// It is declared in the global namespace, unlike everything after it, so it needs no Valtelor
/// using.
/// </summary>
public enum ConnectionType
{
    EVERYONE,
    ALL_FRIENDS,
    ALL_GROUPS,
    FRIEND,
    GROUP
}

namespace Valtelor
{
	/// <summary>
	/// NONE is 0, so an account type that was never set reads as NONE.
	/// </summary>
	public enum AccountType
	{
		NONE,
		AGENT,
		EXECUTIVE,
		RETAILER,
		MEMBER,
		PARTNER,
		RETAILER_GROUP,
		RETAILER_LIMITED,
		PREMIUM_MEMBER
	}
	
	public enum ActionType
	{
		SAVE,
		DATA,
		DELETE
	}
	
	/**
	 * Defines the different analytic tags used when tracking/save user analytics
	 */
	public enum AnalyticDefinedTags
	{
		/// <summary>
		/// Most actions come in threes: the action itself, then _Success, then _Failed. Adding a
		/// tag in the middle shifts the number of every tag after it.
		/// </summary>
		Accept_Friend,
		Accept_Friend_Success,
		Accept_Friend_Failed,
		
		APNS_iOS_Disabled,
		APNS_iOS_Enabled,
		APNS_iOS_Request,
		APNS_iOS_Request_Success,
		APNS_iOS_Request_Failed,
		
		App_Started,
		App_Quit,
		
		Block_User,
		Block_User_Success,
		Block_User_Failed,
		
		Comments_Viewed,
		
		Community_Searched,
		Community_Viewed,
		
		CommunityUsers_Searched,
		CommunityUsersPreviewed,
		
		Connection_Get,
		Connection_Get_Success,
		Connection_Get_Failed,
		
		Delete_User_Flag,
		Delete_User_Flag_Success,
		Delete_User_Flag_Failed,
		
		Delete_Level_Flag,
		Delete_Level_Flag_Success,
		Delete_Level_Flag_Failed,
		
		Download_Pack,
		Download_Pack_Success,
		Download_Pack_Failed,
		
		EnteredBackground,
		EnteredForeground,
		
		Flag_User,
		Flag_User_Success,
		Flag_User_Failed,
		
		Flag_Level,
		Flag_Level_Success,
		Flag_Level_Failed,
	
		Follow_User,
		Follow_User_Success,
		Follow_User_Failed,
		
		Group_Previewed,
		Group_Created,
		Group_Created_Success,
		Group_Created_Failed,
		
		Hint_Used,
		
		Level_Created,
		Level_Played,
		Level_Quit,
		Level_Published,
		Level_Saved,
		Level_Liked,
		Level_Disliked,
		Level_Completed,
		Level_Previewed,
		Level_Shared_FB,
		Levels_Viewed,
		
		Logged_Out,
		Login_Failed,
		Login_FB_iOS,
		Login_FB_Android,
		Login_FB_Standalone,
		Login_FB_Web,
		Login_Valtelor,
		Login_Success,

		MainMenu_Viewed,
		
		Mission_Accepted,
		Mission_Played,
		Mission_Resumed,
		Mission_Quit,
		Mission_Liked,
		Mission_Disliked,
		Mission_Completed,
		Mission_Previewed,
		Mission_Comments_Viewed,
		Mission_Deactivated,
		
		MyLevels_Viewed,
		MyMissions_Viewed,
		MyProfile_Friends_Viewed,
		MyProfile_Friends_Searched,
		MyProfile_Groups_Viewed,
		MyProfile_Levels_Viewed,
		MyProfile_Levels_Searched,
		MyProfile_Viewed,
		
		Packs_Viewed,
		Pack_Chosen,
		
		Profile_Changed_Picture,
		Profile_Changed_Name,
		Profile_Get,
		Profile_Get_Success,
		Profile_Get_Failed,
		
		Purchase_Item,
		Purchase_Item_Success,
		Purchase_Item_Failed,
		
		Purchase_Tickets,
		Purchase_Tickets_Success,
		Purchase_Tickets_Failed,
		Purchase_Pack,
		Purchase_Pack_Success,
		Purchase_Pack_Failed,
		
		Reject_Friend,
		Reject_Friend_Success,
		Reject_Friend_Failed,
		
		Remove_Friend,
		Remove_Friend_Success,
		Remove_Friend_Failed,
		
		Request_Friend,
		Request_Friend_Success,
		Request_Friend_Failed,
		
		Saved_Levels_Searched,
		
		Shop_Viewed,
		
		SignUp_Failed,
		SignUp_Valtelor,
		SignUp_Success,
		
		TheirProfile_Friends_Viewed,
		TheirProfile_Friends_Searched,
		TheirProfile_Levels_Viewed,
		TheirProfile_Levels_Searched,
		TheirProfile_Viewed,
		
		Unblock_User,
		Unblock_User_Success,
		Unblock_User_Failed,
		
		Unfollow_User,
		Unfollow_User_Success,
		Unfollow_User_Failed,
		
		Global_Points_Leaderboard_Viewed,
		Global_Levels_Leaderboard_Viewed,
		Global_Invites_Leaderboard_Viewed,
		
		Local_Points_Leaderboard_Viewed,
		Local_Levels_Leaderboard_Viewed,
		Local_Invites_Leaderboard_Viewed
	}
	
	/// <summary>
	/// NONE is 0, so a default ApplicationIDs value names no application.
	/// </summary>
	public enum ApplicationIDs {
		NONE,
		APPTURE,
		DOODLE_WORDS,
		DOODLE_DROPS,
		DOODLE_TRIVIA,
		PLATFORMER
	}
	
	/// <summary>
	/// UNFETCHED is 0 and is therefore the default. FAILED and INVALID are separate states from
	/// COMPLETE.
	/// </summary>
	public enum AssetStatus
	{
		UNFETCHED,
		IN_PROGRESS,
		FAILED,
		COMPLETE,
		INVALID
	}
	
	/// <summary>
	/// The default value is MALE, not ANY, because MALE is declared first and is therefore 0.
	/// </summary>
	public enum AudienceGender
	{
		MALE,
		FEMALE,
		ANY
	}
    
    public enum CacheDeleteType
    {
        COUNT,
        SIZE
    }
	
	/// <summary>
	/// NONE is 0, and VERY_EASY through VERY_HARD run from 1 to 5 in rising order.
	/// </summary>
	public enum Difficulty
	{
		NONE,
		VERY_EASY,
		EASY,
		MEDIUM,
		HARD,
		VERY_HARD
	}

	/// <summary>
	/// The members are listed alphabetically, so a new event inserted in order renumbers every
	/// event after it.
	/// </summary>
	public enum Events
	{
		ACCOUNT_LIKE,
		ALBUM_LIKE,
		ALBUM_NOTE,
		ALBUM_PHOTOS_ADDED,
		ALBUM_SHARED,
		ASSET_LIKE,
		ASSET_NOTE,
		ASSIGNMENT_CHANGE,
		CHALLENGE,
		COLLECTION_ASSETS_ADDED,
		COLLECTION_LIKE,
		COLLECTION_NOTE,
		COLLECTION_SHARED,
		COMMENT,
		CUSTOM,
		EARN_COMMISSION_TICKETS,
		FEEDBACK,
		FOLLOW,
		FRIEND_ADDED,
		FRIEND_REMOVED,
		FRIEND_REQUEST_ACCEPTED,
		FRIEND_REQUEST_REJECTED,
		FRIEND_REQUESTED,
		GAME_LEVEL_LIKE,
		GAME_LEVEL_NOTE,
		LIKE,
		NEW_SIGNUP,
		NOTE_LIKE,
		PARTNER_CODE_INVITE,
		PARTNER_EXISTING_INVITE,
		PARTNER_INVITE,
		PASSWORD_CHANGED,
		PROFILE_PROXIMITY,
		PURCHASE_ITEM_GIFTED,
		REASSIGNMENT_REQUEST,
		RESET_PASSWORD,
		SUGGESTION_RECEIVED,
		VALIDATE_MEMBER,
		VOUCHER_PURCHASED,
		WELCOME_BUSINESS,
		WELCOME_EMAIL,
		WELCOME_PARTNER
	}
	
    public enum Filters
    {
        EXCLUDE_THIRD_PARTY,
        FRIENDS,
        TRUSTED,
        BLOCKED,
        FOLLOWING,
        PENDING
    }
    
	/// <summary>
	/// NOT_USED is 0, so a default value names no object kind. ALBUM is 1 and COLLECTION is 5.
	/// </summary>
	public enum FlagObjectType {
		NOT_USED,
		ALBUM,
		ACCOUNT,
		GAME_LEVEL,
		ASSET,
		COLLECTION
	}
	
	/// <summary>
	/// ANY is 0 and is therefore the default, with NEW through EXPERT following as 1 to 4.
	/// </summary>
	public enum GameExperienceLevel
	{
		ANY, NEW, BEGINNER, INTERMEDIATE, EXPERT
	}
	
	/// <summary>
	/// NONE (0) and ANY (1) are distinct, so a GameMode field that was never set is NONE, not ANY.
	/// </summary>
	public enum GameMode
	{
		NONE, ANY, FREE_PLAY, COMPETITION, UNLIMITED, SINGLE_PLAYER_COMPETITION, MULTI_PLAYER_COMPETITION, GENERAL, CHALLENGE
	}
	
	/******************
	 ******************
	 * G A M E 
	 * 
	 LEVEL
	 ******************
	 *******************/
	public interface IGameLevel {
		/// <summary>
		/// These are the members every game level implementation must provide as read-write
		/// properties, plus one bool method.
		/// </summary>
		int GameLevelId {get; set;}
		String LevelName {get; set;}
		String LevelDescription {get; set;}
		/// <summary>
		/// LevelDifficulty is a string, not the Difficulty enum above, so any mapping between the
		/// two is left to callers.
		/// </summary>
		string LevelDifficulty {get; set;}
		int LikesCount {get; set;}
		int DislikesCount {get; set;}
		string Author {get; set;}
		/// <summary>
		/// This is a read-write list of DefaultGameLevelObject, so implementers may return or
		/// accept null.
		/// </summary>
		System.Collections.Generic.List<DefaultGameLevelObject> GameObjects {get; set;}
		UnityEngine.TextAsset LevelAsset {get; set;}
		string LevelData {get; set;}
		bool Locked {get; set;}
		bool Completed {get; set;}
		/// <summary>
		/// ConvertAssetToData is the only method here, and it returns a bool result to the caller.
		/// </summary>
		bool ConvertAssetToData();
	}
	
	/******************
	 ******************
	 * G A M E 
	 * 
	 LEVEL
	 * 
	 OBJECT
	 ******************
	 *******************/
	public interface IGameLevelObject {
		/// <summary>
		/// A game level object is required to expose only a read-write integer id.
		/// </summary>
		int GameObjectId {get; set;}
	}

	/// <summary>
	/// Each value names a different kind of validation outcome, from a null required value to a
	/// failed secondary check.
	/// </summary>
	public enum InvalidType
	{
		REQUIRED_VALUE_NULL,
		FIELD_VALIDATION_NULL,
		FIELD_VALIDATION_VALUE,
		FIELD_SECONDARY_VALIDATION
	}
	
	/// <summary>
	/// NONE is 0 in both this enum and LeaderboardSortFields below.
	/// </summary>
	public enum LeaderboardMode
	{
		NONE, LOCAL, GLOBAL, FRIENDS, SEARCH, CUSTOM
	}
	public enum LeaderboardSortFields
	{
		NONE, TOTAL, WEEKLY, DAILY
	}

	/// <summary>
	/// A delegate that takes a single string and returns nothing.
	/// </summary>
	public delegate void LogWrite(string s);
	
	public enum MissionInviteStatus
	{
		ACTIVE, UPDATED, ACCEPTED, PENDING, COMPLETED, AVAILABLE, QUIT
	}
	
	public enum Ownership
	{
		MINE, PUBLIC, FRIENDS, LIKED
	}
	
	public enum PackType
	{
		TUTORIAL, BUILTIN, DOWNLOAD, THRESHOLD, THEME
	}
	
	public enum PermissionsVisibility
	{
		PUBLIC, PRIVATE
	}
	
	public enum ProfileFilters
	{
		PROFILE, PROFILE_CONTACT, APPS, APPS_STATS, APPS_TICKETS, CONNECTIONS, 
        /// <summary>
        /// Using CONNECTIONS_EVERYONE raises a compiler warning, but it keeps its slot as 6, so
        /// CONNECTIONS_FRIENDS_GROUP stays 7.
        /// </summary>
        [Obsolete]
        CONNECTIONS_EVERYONE,
        CONNECTIONS_FRIENDS_GROUP,
        CONNECTIONS_PRIVATE_GROUP
	}
	
	public enum PurchaseType
	{
		VALTELOR, IOS, GOOGLE, AMAZON, MAC, FREE
	}
	
    /// <summary>
    /// NONE is 0, and the ranked kinds are numbered 1 to 3.
    /// </summary>
    public enum RankType
    {
        NONE,
        POINTS, 
        DOWNLOADS, 
        INVITATIONS
    }
    
    /// <summary>
    /// The Flags attribute marks RequestType as a bit set, so values combine with | and are tested
    /// with &amp;. None must stay 0 and any new member needs the next power of two (2, 4, ...) so
    /// bits do not overlap.
    /// </summary>
    [FlagsAttribute]
    public enum RequestType
    {
        None = 0,
        ANALYTICS = 1
    }

	/// <summary>
	/// Groups sharing a prefix such as MISSION_DEFAULT_ are separate values, and the enum does not
	/// model any nesting between them.
	/// </summary>
	public enum ResponseGroup
	{
		MISSION,
		MISSION_ACTIVE,
		MISSION_DEFAULT,
		MISSION_DEFAULT_DATA,
		MISSION_DEFAULT_PACKS_INCLUDED,
		MISSION_DEFAULT_LEVELS_SAVED,
		MISSION_DEFAULT_LEVELS_COMMUNITY,
		MISSION_INVITED,
		MISSION_INVITED_DATA,
		MISSION_INVITED_PACKS_INCLUDED,
		PROFILE,
		PROFILE_DATA,
		PROFILE_FRIENDS
	}
	
	/// <summary>
	/// These names line up with common value kinds, from BOOLEAN (0) through OBJECT (6).
	/// </summary>
	public enum RuleValueType
	{
		BOOLEAN, INT, LONG, FLOAT, DOUBLE, STRING, OBJECT
	}
	
	public enum ScoreStatus
	{
		/// <summary>
		/// GAME_COMPLETED is still 0 but triggers a compiler warning when used, and COMPLETED stays
		/// 1.
		/// </summary>
		[Obsolete]
		GAME_COMPLETED,
		COMPLETED,
		OWNER_CREDIT
	}
	
	public enum ScoringType
	{
		GAME_LEVEL, GAME_OBJECT
	}
    
    /// <summary>
    /// FIRST_AVAILABLE is 0 and is therefore the default, and ALL_AVAILABLE is 1.
    /// </summary>
    public enum SequenceType
    {
        FIRST_AVAILABLE,
        ALL_AVAILABLE
    }
	
	/// <summary>
	/// These are three premium durations followed by ticket and gift additions.
	/// </summary>
	public enum ServiceAction
	{
		DAY_PREMIUM,
		WEEK_PREMIUM,
		MONTH_PREMIUM,
		ADD_TICKET,
		ADD_GIFT
	}
	
	/// <summary>
	/// The level, game, relationship and account sort keys all share one enum numbered from
	/// LEVEL_NAME = 0.
	/// </summary>
	public enum SortFields
	{
		LEVEL_NAME,
		LEVEL_DESCRIPTION,
		LEVEL_LIKES,
		LEVEL_DISLIKES,
		LEVEL_NOTES,
		LEVEL_PLAYS,
		LEVEL_DOWNLOADS,
		LEVEL_QUITS,
		LEVEL_COMPLETES,
		LEVEL_CREATED,
		LEVEL_UPDATED,
		GAME_OWNER_DISPLAY,
		GAME_TITLE,
		GAME_DESCRIPTION,
		GAME_LIKES,
		GAME_DISLIKES,
		DISPLAY,
		FRIENDS,
		TRUSTED,
		BLOCKED,
		FOLLOWING,
		PENDING,
		ACCOUNT_DISPLAY,
		ACCOUT_USERNAME
	}
	
    /// <summary>
    /// COMPLETED is 0 and is therefore the default ticket action.
    /// </summary>
    public enum TicketActionType
    {
        COMPLETED,
        REDEEMED,
        USERS_PLAYED,
        PURCHASED
    }
    
    /// <summary>
    /// This lists the object kinds a ticket may refer to, with GAME_OBJECT as 0.
    /// </summary>
    public enum TicketObjectType
    {
        GAME_OBJECT,
        GAME_LEVEL,
        PACK,
        GAME,
        CHALLENGE,
        MISSION,
        PROFILE,
        APPLICATION,
        TICKETS
    }
}
