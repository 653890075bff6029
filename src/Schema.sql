CREATE TABLE [LoginUser] ([LoginUserId] INTEGER PRIMARY KEY, [UserName] TEXT, [Password] TEXT, [UserLoginTime] TEXT, [IsEncrypted] INTEGER);
CREATE TABLE [Friends] ([Id] INTEGER PRIMARY KEY, [FriendName] TEXT, [LoginUserId] INTEGER);
CREATE TABLE [Album] ([AlbumId] INTEGER PRIMARY KEY, [AlbumName] TEXT);
CREATE TABLE [Photos] ([PhotosId] INTEGER PRIMARY KEY, [PhotoName] TEXT, [PhotoUrl] TEXT, [AlbumId] INTEGER);
CREATE TABLE [Temporary_PhotoAndFriend] ([PhotoId] INTEGER, [FriendId] INTEGER);
