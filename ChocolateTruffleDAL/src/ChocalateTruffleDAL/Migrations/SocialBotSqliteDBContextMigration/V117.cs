/*
 * Renames the Campaigns column that links each campaign to its target social channel, along with
 * that column's index and foreign key. It also records the full entity model that results. Up
 * drops the foreign key, renames the column and the index, then recreates the key on the renamed
 * column. Down runs the same four steps in mirror order to bring back the old names. The key has
 * to be removed before the rename and recreated after it, because its definition names the column
 * it covers. BuildTargetModel only describes tables and relationships as they stand after Up; it
 * issues no commands against the database.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ChocalateTruffleDAL.Migrations.SocialBotSqliteDBContextMigration
{
    /// <summary>
    /// The migration ID in the attribute is stored in EF Core's migrations history table once
    /// applied, and its timestamp prefix orders this migration ahead of V1.1.8.
    /// </summary>
    [DbContext(typeof(SocialBotSqliteDBContext))]
    [Migration("20230617152104_V1.1.7")]
    public class V117 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQLite has no ALTER TABLE form for dropping or adding a foreign key. EF Core's
            // SQLite provider therefore carries out this drop and the AddForeignKey below by
            // rebuilding the Campaigns table and copying its rows across.
            migrationBuilder.DropForeignKey(
                name: "FK_Campaigns_SocialChannels_SocialMediaTargetChannelName",
                table: "Campaigns");

            // The rename moves existing values unchanged, so every campaign keeps the channel it
            // pointed to; no data conversion takes place.
            migrationBuilder.RenameColumn(
                name: "SocialMediaTargetChannelName",
                table: "Campaigns",
                newName: "SocialMediaTargetChannelChannelName");

            // The index name follows the IX_<table>_<column> pattern. Renaming it keeps the name
            // in line with the column, so later migrations that refer to the index by name find
            // it.
            migrationBuilder.RenameIndex(
                name: "IX_Campaigns_SocialMediaTargetChannelName",
                table: "Campaigns",
                newName: "IX_Campaigns_SocialMediaTargetChannelChannelName");

            // Cascade means deleting a SocialChannel row also deletes every campaign pointing at
            // it. Those campaigns' Posts and Attachments then cascade too. For example, removing a
            // channel used by 2 campaigns with 3 posts each removes 2 campaigns and 6 posts.
            migrationBuilder.AddForeignKey(
                name: "FK_Campaigns_SocialChannels_SocialMediaTargetChannelChannelName",
                table: "Campaigns",
                column: "SocialMediaTargetChannelChannelName",
                principalTable: "SocialChannels",
                principalColumn: "ChannelName",
                onDelete: ReferentialAction.Cascade);
        }

        /// <summary>
        /// Down must undo Up exactly. After it runs, the column, index and key carry their old
        /// names again, and the stored channel names are untouched.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Campaigns_SocialChannels_SocialMediaTargetChannelChannelName",
                table: "Campaigns");

            migrationBuilder.RenameColumn(
                name: "SocialMediaTargetChannelChannelName",
                table: "Campaigns",
                newName: "SocialMediaTargetChannelName");

            migrationBuilder.RenameIndex(
                name: "IX_Campaigns_SocialMediaTargetChannelChannelName",
                table: "Campaigns",
                newName: "IX_Campaigns_SocialMediaTargetChannelName");

            // The key is recreated with the same cascade rule, so a rollback keeps the delete
            // behaviour Up had.
            migrationBuilder.AddForeignKey(
                name: "FK_Campaigns_SocialChannels_SocialMediaTargetChannelName",
                table: "Campaigns",
                column: "SocialMediaTargetChannelName",
                principalTable: "SocialChannels",
                principalColumn: "ChannelName",
                onDelete: ReferentialAction.Cascade);
        }

        /// <summary>
        /// Entity types are named by strings rather than CLR types. Each property's type,
        /// nullability, maximum length and SQLite column type are spelled out as they stand after
        /// Up.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Records the EF Core version this model description was built with.
            modelBuilder.HasAnnotation("ProductVersion", "7.0.5");

            modelBuilder.Entity("SocialBotDAL.Campaign", b =>
                {
                    // The Campaign key is a string of up to 50 characters with no value
                    // generation, so the caller must supply a unique ID before inserting.
                    b.Property<string>("ID")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    // Interval and count settings are plain INTEGER columns with no range check in
                    // the schema, so zero or negative values are stored as given.
                    b.Property<int>("AutoGenerateIntervalInMinutes")
                        .HasColumnType("INTEGER");

                    b.Property<int>("AutoGeneratePostCount")
                        .HasColumnType("INTEGER");

                    // SQLite has no boolean type; bool properties are kept as INTEGER 0 or 1.
                    b.Property<bool>("AutoGeneratePosts")
                        .HasColumnType("INTEGER");

                    b.Property<int>("AutoPostIntervalInMinutes")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AutoPostOnSocialMedia")
                        .HasColumnType("INTEGER");

                    // Nullable dates are stored as TEXT and may be NULL, unlike CreateOn, which is
                    // required.
                    b.Property<DateTime?>("CampaignExpiresOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("CampaignType")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("CreateOn")
                        .HasColumnType("TEXT");

                    // SQLite does not enforce TEXT lengths and EF Core does not check them on
                    // save, so longer strings are still stored in full.
                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(300)
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostCreatedOn")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostSentOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("PromotionalLinks")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<int>("RewriteArticleLengthInWords")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("RewriteTheArticle")
                        .HasColumnType("INTEGER");

                    // Required column holding the target channel's ChannelName, under the renamed
                    // column name that Up produces.
                    b.Property<string>("SocialMediaTargetChannelChannelName")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("StaleDays")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    // Index on the foreign key column, which speeds lookups of campaigns by
                    // channel and the cascade deletes from SocialChannels.
                    b.HasIndex("SocialMediaTargetChannelChannelName");

                    b.ToTable("Campaigns");
                });

            modelBuilder.Entity("SocialBotDAL.DAL.Attachment", b =>
                {
                    // The Attachment key is a caller-supplied string of up to 50 characters, like
                    // Campaign's.
                    b.Property<string>("ID")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    // Required link to the owning campaign's ID.
                    b.Property<string>("CampaignReferencedID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    b.Property<string>("FileShortcut")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.HasIndex("CampaignReferencedID");

                    b.ToTable("Attachments");
                });

            modelBuilder.Entity("SocialBotDAL.Post", b =>
                {
                    // Integer key filled by SQLite on insert; a new Post keeps the default 0 until
                    // it is saved.
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("CampaignID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("CreatedOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("Keywords")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostedOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("PostURL")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    // The 65535-character limit is model metadata only and is not enforced by
                    // SQLite.
                    b.Property<string>("SocialPostContent")
                        .IsRequired()
                        .HasMaxLength(65535)
                        .HasColumnType("TEXT");

                    b.Property<string>("SocialPostImageLink")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("SourceDate")
                        .HasColumnType("TEXT");

                    b.Property<string>("SourceTitle")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.HasKey("id");

                    b.HasIndex("CampaignID");

                    b.ToTable("Posts");
                });

            modelBuilder.Entity("SocialBotDAL.Setting", b =>
                {
                    // Settings has no index on SettingName, so the schema allows two rows with the
                    // same name.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("SettingName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("SettingValue")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.ToTable("Settings");
                });

            modelBuilder.Entity("SocialBotDAL.SocialChannel", b =>
                {
                    // Channels are keyed by their name, and that name is the value Campaigns
                    // stores in SocialMediaTargetChannelChannelName.
                    b.Property<string>("ChannelName")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    // Multiple keys share one TEXT column, so their count is not bounded by the
                    // schema.
                    b.Property<string>("APIKeysCommaSeparated")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("ArticleCreationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("KeywordGenerationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("OtherPlatformPostCommand")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("Platform")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("TitleCreationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.HasKey("ChannelName");

                    b.ToTable("SocialChannels");
                });

            modelBuilder.Entity("SocialBotDAL.Campaign", b =>
                {
                    // WithMany() with no argument means SocialChannel has no collection of its
                    // campaigns; the link can be navigated only from Campaign.
                    b.HasOne("SocialBotDAL.SocialChannel", "SocialMediaTargetChannel")
                        .WithMany()
                        .HasForeignKey("SocialMediaTargetChannelChannelName")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SocialMediaTargetChannel");
                });

            modelBuilder.Entity("SocialBotDAL.DAL.Attachment", b =>
                {
                    // Attachments cascade from their campaign, so a channel delete reaches them
                    // through Campaign. Campaign holds no collection of its attachments.
                    b.HasOne("SocialBotDAL.Campaign", "CampaignReferenced")
                        .WithMany()
                        .HasForeignKey("CampaignReferencedID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("CampaignReferenced");
                });

            modelBuilder.Entity("SocialBotDAL.Post", b =>
                {
                    // Unlike Attachment, Post has an inverse collection, GeneratedPosts, on
                    // Campaign.
                    b.HasOne("SocialBotDAL.Campaign", "Campaign")
                        .WithMany("GeneratedPosts")
                        .HasForeignKey("CampaignID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Campaign");
                });

            modelBuilder.Entity("SocialBotDAL.Campaign", b =>
                {
                    // Declares the Campaign side of the Post relationship set up just above.
                    b.Navigation("GeneratedPosts");
                });
#pragma warning restore 612, 618
        }
    }
}
