/*
 * Enumerates the asset bundle groups, from shared, sound and character art to avatar parts and
 * screen-specific sets. No values are given explicitly, so each member's number is its position,
 * starting with Common at 0. Inserting or reordering members shifts every later number.
 */
namespace Game.Common.Assetbundle
{
    /// <summary>
    /// アセットバンドル名
    /// </summary>
    public enum AssetBundleName
    {
        Common,
        Sound,
        Bgm,
        Character,
        CharacterCommon,
        CharacterStatus,
        CharacterSelect,
        CharacterAlbum,
        CharacterResult,
        EventCharacter,
        Album,
        AlbumThumbnail,
        AlbumPictureH,
        AlbumPictureE,
        Avatar,
        Thumbnail,
        Hair,
        Eye,
        Lip,
        Make,
        Outer,
        Inner,
        Bottoms,
        Shoes,
        Hand,
        HairOrnament,
        Earrings,
        Necklace,
        Face,
        HandOrnament,
        ObjectB,
        ObjectF,
        Kare,
        Setup,
        Background,
        Body,
        Logo,
        Effect,
        Item,
        Battle,
        Gacha,
        LoginBonus,
        NewsEvent
    }
}
