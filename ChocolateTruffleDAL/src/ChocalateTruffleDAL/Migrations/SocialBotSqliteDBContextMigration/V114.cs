/*
 * The first migration: creates the five tables as V1.1.5 finds them, before it adds
 * Posts.SourceTitle. SocialChannels still has APIKeysCommanSeparated and OtherPlatformCallURL,
 * which V1.1.6 renames, and Campaigns references its channel through SocialMediaTargetChannelName,
 * whose foreign key and index V1.1.7 drops and renames.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ChocalateTruffleDAL.Migrations.SocialBotSqliteDBContextMigration
{
    /// <summary>
    /// Its id sorts before 20230616095956_V1.1.5, so it runs first on an empty database.
    /// </summary>
    [DbContext(typeof(SocialBotSqliteDBContext))]
    [Migration("20230601000000_V1.1.4")]
    public class V114 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Settings gets a plain integer key with the Sqlite:Autoincrement annotation, so
            // SQLite hands out ever-increasing ids and does not reuse the id of a deleted row.
            // SQLite does not enforce the maxLength values on TEXT columns, so the 100 and 250
            // limits live only in the EF model.
            migrationBuilder.CreateTable(
                name: "Settings",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    SettingName = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    SettingValue = table.Column<string>(type: "TEXT", maxLength: 250, nullable: false)
                },
                constraints: table =>
                {
                    // Id alone is the key, so nothing at the database level stops two rows from
                    // having the same SettingName.
                    table.PrimaryKey("PK_Settings", x => x.Id);
                });

            // SocialChannels must exist before Campaigns, because the Campaigns foreign key below
            // names SocialChannels.ChannelName as its principal column.
            migrationBuilder.CreateTable(
                name: "SocialChannels",
                columns: table => new
                {
                    ChannelName = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Platform = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    APIKeysCommanSeparated = table.Column<string>(type: "TEXT", maxLength: 30000, nullable: false),
                    OtherPlatformCallURL = table.Column<string>(type: "TEXT", maxLength: 30000, nullable: false)
                },
                constraints: table =>
                {
                    // The channel's name is its key, so two channels cannot share a name. Each
                    // campaign stores this text as its reference, so changing a channel name
                    // changes the value its campaigns point at.
                    table.PrimaryKey("PK_SocialChannels", x => x.ChannelName);
                });

            // Campaigns has a 50-character text ID with no autoincrement annotation, so the
            // application must supply each key. EF Core stores the DateTime columns here as TEXT
            // and the bool columns as INTEGER 0 or 1. The three nullable dates stay null until
            // there is a value to record.
            migrationBuilder.CreateTable(
                name: "Campaigns",
                columns: table => new
                {
                    ID = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    Title = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    Description = table.Column<string>(type: "TEXT", maxLength: 300, nullable: false),
                    PromotionalLinks = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    CreateOn = table.Column<DateTime>(type: "TEXT", nullable: false),
                    AutoGenerateIntervalInMinutes = table.Column<int>(type: "INTEGER", nullable: false),
                    StaleDays = table.Column<int>(type: "INTEGER", nullable: false),
                    SocialMediaTargetChannelName = table.Column<string>(type: "TEXT", nullable: false),
                    AutoGeneratePosts = table.Column<bool>(type: "INTEGER", nullable: false),
                    AutoGeneratePostCount = table.Column<int>(type: "INTEGER", nullable: false),
                    RewriteTheArticle = table.Column<bool>(type: "INTEGER", nullable: false),
                    RewriteArticleLengthInWords = table.Column<int>(type: "INTEGER", nullable: false),
                    AutoPostOnSocialMedia = table.Column<bool>(type: "INTEGER", nullable: false),
                    AutoPostIntervalInMinutes = table.Column<int>(type: "INTEGER", nullable: false),
                    CampaignType = table.Column<string>(type: "TEXT", nullable: false),
                    LastPostCreatedOn = table.Column<DateTime>(type: "TEXT", nullable: true),
                    LastPostSentOn = table.Column<DateTime>(type: "TEXT", nullable: true),
                    CampaignExpiresOn = table.Column<DateTime>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The string ID is the key that Attachments.CampaignReferencedID and
                    // Posts.CampaignID refer to.
                    table.PrimaryKey("PK_Campaigns", x => x.ID);
                    // With Cascade, deleting a channel deletes every campaign aimed at it. Through
                    // the two cascades below, that in turn deletes those campaigns' attachments
                    // and posts.
                    table.ForeignKey(
                        name: "FK_Campaigns_SocialChannels_SocialMediaTargetChannelName",
                        column: x => x.SocialMediaTargetChannelName,
                        principalTable: "SocialChannels",
                        principalColumn: "ChannelName",
                        onDelete: ReferentialAction.Cascade);
                });

            // Attachments is created after Campaigns because its foreign key targets Campaigns.ID.
            migrationBuilder.CreateTable(
                name: "Attachments",
                columns: table => new
                {
                    ID = table.Column<string>(type: "TEXT", maxLength: 50, nullable: false),
                    CampaignReferencedID = table.Column<string>(type: "TEXT", nullable: false),
                    Description = table.Column<string>(type: "TEXT", maxLength: 250, nullable: false),
                    FileShortcut = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: false)
                },
                constraints: table =>
                {
                    // Like Campaigns, Attachments uses a caller-supplied text ID of up to 50
                    // characters.
                    table.PrimaryKey("PK_Attachments", x => x.ID);
                    // Deleting a campaign removes its attachment rows. Only the row that holds
                    // FileShortcut is deleted; nothing here touches the file it names.
                    table.ForeignKey(
                        name: "FK_Attachments_Campaigns_CampaignReferencedID",
                        column: x => x.CampaignReferencedID,
                        principalTable: "Campaigns",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // The Posts key column is the lowercase "id", matching the Post.id property, and the
            // database generates it. The table is built without a SourceTitle column.
            migrationBuilder.CreateTable(
                name: "Posts",
                columns: table => new
                {
                    id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Title = table.Column<string>(type: "TEXT", maxLength: 100, nullable: false),
                    SocialPostContent = table.Column<string>(type: "TEXT", maxLength: 65535, nullable: false),
                    SocialPostImageLink = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: false),
                    PostURL = table.Column<string>(type: "TEXT", nullable: false),
                    Keywords = table.Column<string>(type: "TEXT", nullable: false),
                    CreatedOn = table.Column<DateTime>(type: "TEXT", nullable: false),
                    SourceDate = table.Column<DateTime>(type: "TEXT", nullable: true),
                    LastPostedOn = table.Column<DateTime>(type: "TEXT", nullable: true),
                    CampaignID = table.Column<string>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    // Posts is keyed by the generated integer alone, so the same article text can
                    // be stored more than once.
                    table.PrimaryKey("PK_Posts", x => x.id);
                    // Deleting a campaign also removes all of its posts, whether or not they were
                    // sent.
                    table.ForeignKey(
                        name: "FK_Posts_Campaigns_CampaignID",
                        column: x => x.CampaignID,
                        principalTable: "Campaigns",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each foreign key column gets its own index. Finding a channel's campaigns, or
            // deleting them in a cascade, can then use the index instead of scanning the whole
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_Campaigns_SocialMediaTargetChannelName",
                table: "Campaigns",
                column: "SocialMediaTargetChannelName");

            // Index for finding or cascade-deleting a campaign's attachments.
            migrationBuilder.CreateIndex(
                name: "IX_Attachments_CampaignReferencedID",
                table: "Attachments",
                column: "CampaignReferencedID");

            // Index for finding or cascade-deleting a campaign's posts.
            migrationBuilder.CreateIndex(
                name: "IX_Posts_CampaignID",
                table: "Posts",
                column: "CampaignID");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the tables that hold a reference before the tables they reference.
            // Attachments and Posts both point at Campaigns, so they go first.
            migrationBuilder.DropTable(name: "Attachments");
            // Posts also references Campaigns, so it too must be dropped before Campaigns.
            migrationBuilder.DropTable(name: "Posts");
            // Settings has no foreign keys in either direction, so its place in this order does
            // not matter.
            migrationBuilder.DropTable(name: "Settings");
            // Campaigns is dropped only after its two child tables, and before SocialChannels,
            // which it references.
            migrationBuilder.DropTable(name: "Campaigns");
            // SocialChannels is dropped last because Campaigns referenced it.
            migrationBuilder.DropTable(name: "SocialChannels");
        }
    }
}
