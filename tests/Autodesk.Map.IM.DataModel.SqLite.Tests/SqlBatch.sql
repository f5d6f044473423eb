go
create table PIPE (ID integer primary key)
go
go
insert into PIPE (ID) values (1)
